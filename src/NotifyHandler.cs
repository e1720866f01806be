/*
 * Shows a notice with a content text and an icon from the "Hero/UI/UI_8" sheet. The object hides
 * itself in Awake, and each Notify call shows it again.
 */
using UnityEngine;
using UnityEngine.UI;

public class NotifyHandler : MonoBehaviour
{
    protected Text content;
    protected Image icon;
    protected SpriteCollection sprite;

    private void Awake()
    {
        content = transform.Find("content").GetComponent<Text>();
        icon = transform.Find("icon").GetComponent<Image>();
        sprite = new SpriteCollection("Hero/UI/UI_8");

        gameObject.SetActive(false);
    }

    public void Notify(string contentStr)
    {
        // Turning the object off and then on restarts it, so a notice that is already showing
        // replays its enable behaviour with the new text.
        gameObject.SetActive(false);
        content.text = contentStr;
        gameObject.SetActive(true);
    }

    public void Notify(string content, string iconStr)
    {
        if (sprite == null)
        {
            sprite = new SpriteCollection("Hero/UI/UI_8");
        }
        icon.sprite = sprite.GetSprite(iconStr);
        Notify(content);
    }

    public void CloseNotify()
    {
        gameObject.SetActive(false);
    }
}
