/*
 * Keeps the gold, spart and gem labels in step with GameManager and animates changes. Start sets a
 * current and a target number for each counter. Update moves each current number toward its target
 * every frame, and the Update methods set new targets. While a counter is moving, its labels show
 * a plain number; once it arrives they show GameManager's full text again. The class also drives a
 * full-screen fader, a dimmed highlight of one member, and saving with a confirmation message.
 */
using UnityEngine;
using UnityEngine.UI;
using Combo;
using MoreMountains.Tools;

public class GUIManager : Singleton<GUIManager>
{
	public Image Fader;
	public Text[] goldText;
	public Text[] gemText;
	public Text[] spartText;
	public Text curTickets;
	public Text mapItemText;
	
	public MessageBox messbox;
	public MenuHandle _menuHandle;
	public UiRewardDropManager _UiRewardDropManager;

    /// <summary>
    /// Update compares each current/next pair by exact equality, so a tween runs until MoveTowards
    /// lands exactly on its target.
    /// </summary>
    protected float currentGold;
	public float nextGold;
    protected float currentSpart;
    protected float nextSpart;
    protected float currentGem;
    protected float nextGem;
    /// <summary>
    /// Units per second, shared by all three counters, so the most recent Update call sets the pace
    /// of any tween still running.
    /// </summary>
    protected float speed = 100;

	private void Start()
	{
		// Everything is seeded only when goldText is set; otherwise all counters start at zero.
		if (goldText != null)
        {
			// The animated gold number is GetFourNumber applied to the formatted text, while the
			// labels show the formatted text itself.
			nextGold = currentGold = GameManager.GetFourNumber((GameManager.Instance.GetCurrentCoin()).GetFormatted());
            nextSpart = currentSpart = GameManager.GetFourNumber(((GameManager.Instance.GetCurrentPart()).ToString()));
            nextGem = currentGem = GameManager.GetCurrentGem();
			
            foreach (Text text in goldText)
            {
                text.text = (GameManager.Instance.GetCurrentCoin()).GetFormatted();
            }
            foreach (Text text in spartText)
            {
                text.text = GameManager.NumberFormat((GameManager.Instance.GetCurrentPart()).ToString(),0);
            }
            foreach (Text text in gemText)
            {
                text.text = GameManager.NumberFormat(GameManager.GetCurrentGem().ToString(),0);
            }
        }
	}
	
	void Update() 
    {
		if(curTickets != null)
		{
			curTickets.text = GameManager.Instance.currentMerchantTicket.ToString();
		}
        if (goldText != null)
        {
            if (nextGold != currentGold)
            {
                string val = string.Empty;
                currentGold = Mathf.MoveTowards(currentGold, nextGold, speed * Time.deltaTime);
                foreach (Text text in goldText)
                {
                    // Shows at most four characters of the float and drops a trailing dot. For
                    // example, 123.456 shows "123" and 12.345 shows "12.3".
                    if (currentGold.ToString().Length > 4)
                    {
                        val = currentGold.ToString().Substring(0, 4);
                        if (val.Substring(val.Length - 1, 1) == ".")
                        {
                            val = val.Substring(0, val.Length - 1);
                        }
                    } 
                    else
                    {
                        val = currentGold.ToString().Substring(0, currentGold.ToString().Length);
                    }
                    text.text = val;
                }
            }
            else
            {
                // Once the tween ends, the labels go back to the full formatted amount.
                foreach (Text text in goldText)
                {
                    text.text = (GameManager.Instance.GetCurrentCoin()).GetFormatted();
                }
            }
        }

        if (spartText != null)
        {
            if (nextSpart != currentSpart)
            {
                string val = string.Empty;
                currentSpart = Mathf.MoveTowards(currentSpart, nextSpart, speed * Time.deltaTime);
                foreach (Text text in spartText)
                {
                    if (currentSpart.ToString().Length > 4)
                    {
                        val = currentSpart.ToString().Substring(0, 4);
                        if (val.Substring(val.Length - 1, 1) == ".")
                        {
                            val = val.Substring(0, val.Length - 1);
                        }
                    }
                    else
                    {
                        val = currentSpart.ToString().Substring(0, currentSpart.ToString().Length);
                    }
                    text.text = val;
                }
            }
            else
            {
                foreach (Text text in spartText)
                {
                    text.text = GameManager.NumberFormat(GameManager.Instance.GetCurrentPart().ToString(), 0);
                }
            }
        }

        if (gemText != null)
        {
            if (nextGem != currentGem)
            {
                string val = string.Empty;
                currentGem = Mathf.MoveTowards(currentGem, nextGem, speed * Time.deltaTime);
                foreach (Text text in gemText)
                {
                    if (currentGem.ToString().Length > 4)
                    {
                        val = currentGem.ToString().Substring(0, 4);
                        if (val.Substring(val.Length - 1, 1) == ".")
                        {
                            val = val.Substring(0, val.Length - 1);
                        }
                    }
                    else
                    {
                        val = currentGem.ToString().Substring(0, currentGem.ToString().Length);
                    }
                    text.text = val;
                }
            }
            else
            {
                foreach (Text text in gemText)
                {
                    text.text = GameManager.NumberFormat(GameManager.GetCurrentGem().ToString(), 0);
                }
            }
        }
    }
	
	public void UpdateGold() 
	{
		nextGold = GameManager.GetFourNumber((GameManager.Instance.GetCurrentCoin()).GetFormatted());
        // When the jump is larger than 5, speed becomes the jump itself, so the tween takes about
        // one second; moving from 10 to 210 gives a speed of 200. Smaller jumps keep the previous
        // speed.
        speed = Mathf.Abs(nextGold - currentGold) > 5f ? (Mathf.Abs(nextGold - currentGold) / 5f) * 5f : speed;
    }

    public void UpdateSpart()
    {
        nextSpart = GameManager.GetFourNumber(((GameManager.Instance.GetCurrentPart()).ToString()));
        speed = Mathf.Abs(nextSpart - currentSpart) > 5f ? (Mathf.Abs(nextSpart - currentSpart) / 5f) * 5f : speed;
    }
    public void UpdateGem()
    {
        nextGem = GameManager.GetCurrentGem();
        speed = Mathf.Abs(nextGem - currentGem) > 5f ? (Mathf.Abs(nextGem - currentGem) / 5f) * 5f : speed;
    }
	
    public virtual void FaderOn(bool state, float duration, float opacity = 1f)
    {
        if (Fader != null)
        {
            Fader.gameObject.SetActive(true);
            if (state)
            {
                // Fades to black at the given opacity, or to clear. The image stays active
                // afterwards, even when it is fully clear.
                StartCoroutine(MMFade.FadeImage(Fader,duration, new Color(0f,0f,0f,opacity)));
            }
            else
            {
                StartCoroutine(MMFade.FadeImage(Fader,duration, new Color(0f,0f,0f,0f)));
            }
        }
    }
	public virtual void FaderOnIn(bool state, float duration)
    {
        if (Fader != null)
        {
            Fader.gameObject.SetActive(true);
            if (state)
            {
                StartCoroutine(MMFade.FadeImage(Fader,duration, new Color(0f,0f,0f,1)));
            }
            else
            {
                StartCoroutine(MMFade.FadeImage(Fader,duration, new Color(0f,0f,0f,0f)));
            }
            // Deactivates the fader once the fade's duration has passed, whichever direction it
            // faded.
            Invoke("FaderIn",duration);
        }
    }
	public virtual void FaderIn()
    {
        Fader.gameObject.SetActive(false);
    }
	
	public virtual void HightlighMember(SpineController mem)
    {
       // Dims the screen with alpha 125 of 255 and lifts the member's renderer to sorting order
       // 101. HighLightMemberOff restores mem.sortingOrder, so the two calls must be paired.
       Fader.color = new Color32(0, 0, 0, 125);
       Fader.gameObject.SetActive(true);
       mem.model.GetComponent<MeshRenderer>().sortingOrder = 101;
    }

    public virtual void HighLightMemberOff(SpineController mem)
    {
       Fader.gameObject.SetActive(false);
       mem.model.GetComponent<MeshRenderer>().sortingOrder = mem.sortingOrder;
    }
    
    public  virtual void SaveGame()
    {
        GameManager.Instance.SaveGame(); 
		// This message is shown after GameManager.SaveGame returns.
		messbox.ShowMessage("Saved");
    }
}
