/*
 * A reusable dialog. Its Show methods fill the title, message, reward amount, icon and cost texts
 * and then turn the box on. Each of them except OfflineMess first removes every btnOk listener, so
 * callers add the OK action after the call. Cancel stays non-interactable for 2 s after Start, and
 * CloseMessage destroys the box rather than hiding it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Combo
{
    public class MessageBox : MonoBehaviour
    {
        public Button btnOk;
        public Button btnCancel;
        public Text title;
        public Text textmsg;
        public Image iconReward;
        public Text amountReward;
        public Text cost;

        // Use this for initialization
        void Start()
        {
            if (btnCancel != null)
            {
                btnCancel.interactable = false;
                // Invoke looks up ActiveCancel by name, so renaming that method would leave cancel
                // disabled.
                Invoke("ActiveCancel", 2);
            }
        }

        public void ActiveCancel()
        {
            btnCancel.interactable = true;
        }

        public void ShowMessage(string content)
        {
            btnOk.onClick.RemoveAllListeners();
            textmsg.text = content;
            gameObject.SetActive(true);
        }
        public void ShowUnlockHero(string content, Sprite icon)
        {
            btnOk.onClick.RemoveAllListeners();
            textmsg.text = content;
            gameObject.SetActive(true);
            iconReward.sprite = icon;
            // Writes content into both the message text and the amount text, and leaves the
            // amount's active state as it was.
            amountReward.text = content;
        }

        public void ShowMessage(string content, string amount)
        {
            btnOk.onClick.RemoveAllListeners();
            textmsg.text = content;
            gameObject.SetActive(true);
            amountReward.gameObject.SetActive(true);
            // Adds a plus sign, so "50" shows as "+50". The amount text is turned on here and no
            // method in this class turns it off again.
            amountReward.text = "+" + amount;
        }
        public void ShowMessage(string content, string amount, Sprite icon)
        {
            btnOk.onClick.RemoveAllListeners();
            textmsg.text = content;
            gameObject.SetActive(true);
            amountReward.gameObject.SetActive(true);
            amountReward.text = "+" + amount;
            iconReward.sprite = icon;
        }

        public void OfflineMess(string amount)
        {
            amountReward.gameObject.SetActive(true);
            amountReward.text = "+" + amount;
            gameObject.SetActive(true);
        }

        public void ShowMessageWithTitle(string tit, string content)
        {
            title.text = tit;
            btnOk.onClick.RemoveAllListeners();
            textmsg.text = content;
            gameObject.SetActive(true);
        }

        public void ShowMessageWithTitle(string tit, string content, string amount)
        {
            title.text = tit;
            btnOk.onClick.RemoveAllListeners();
            textmsg.text = content;
            gameObject.SetActive(true);
            amountReward.gameObject.SetActive(true);
            amountReward.text = "+" + amount;
        }

        public void ShowCostWithTitle(string tit, string content, string amount, string inputCost, Sprite icon)
        {
            title.text = tit;
            btnOk.onClick.RemoveAllListeners();
            textmsg.text = content;
            gameObject.SetActive(true);
            amountReward.gameObject.SetActive(true);
            // Unlike the other amount setters, this one adds no plus sign.
            amountReward.text = amount;
            iconReward.sprite = icon;
            cost.text = inputCost;
        }

        public void CloseMessage()
        {
            // Destroys the whole object. A reference to it, such as MenuHandle.quitMessBox if it
            // points here, then compares equal to null in Unity.
            Destroy(gameObject);
        }
    }
}
