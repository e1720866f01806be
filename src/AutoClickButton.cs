/*
 * Presses the assigned button automatically, time seconds after this component is enabled, by
 * invoking its onClick listeners.
 */
using UnityEngine;
using UnityEngine.UI;


public class AutoClickButton : MonoBehaviour
{
    public Button buttonAutoClick;
    public int time;

    private void OnEnable()
    {
        if (buttonAutoClick != null)
        {
            Invoke("AutoClick", time);
        }
    }

    public void AutoClick()
    {
        buttonAutoClick.onClick.Invoke();
    }

}
