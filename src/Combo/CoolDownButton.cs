/*
 * Runs a cooldown for one UI Button. The cooldown disables the button, shows the time left as text
 * and as a fill, and enables the button again at zero. The remaining seconds, the full length and,
 * for offline cooldowns, a timestamp are kept in GameManager.Instance.singleModeData under keys
 * built from buttonSlot. Awake restores these values and OnEnable subtracts the time spent away.
 * StartCoolDown launches a coroutine that ticks once a second, saves state on each tick and raises
 * onCoolDownDone at the end, while Update only eases the fill.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using MoreMountains.Tools;
using System;

namespace Combo
{
    public class CoolDownButton : MonoBehaviour
    {
        /// <summary>
        /// Suffix of the three stored keys (bare, "max_" and "start_"), so two buttons given the
        /// same slot share one cooldown.
        /// </summary>
        public string buttonSlot = "btnSlotCd_1";
        [HideInInspector]
        public float coolDownTime = 0;

        /// <summary>
        /// Full cooldown length and the denominator of the fill fraction; 0 means no length is set,
        /// so StartCoolDown adopts the time it is given.
        /// </summary>
        protected float maxCdTime;
        public bool isOfflineCd = false;

        protected Image layer;
        protected GameObject layerOverlay;
        protected Text numberText;

        public delegate void OnCoolDownDone();
        public OnCoolDownDone onCoolDownDone;

        public delegate void OnCoolDownStart();
        public OnCoolDownStart onCoolDownStart;

        public delegate void OnInit();
        public OnInit onInit;

        void Awake()
        {
            layerOverlay = transform.Find("layerOverlay").gameObject;
            layer = transform.Find("layer").GetComponent<Image>();
            numberText = transform.Find("number").GetComponent<Text>();

            // Missing keys are created as 0, and present keys restore the saved maximum and
            // remainder, which OnEnable (it runs next) may resume.
            if (!GameManager.Instance.singleModeData.ContainsKey("max_" + buttonSlot))
            {
                GameManager.Instance.singleModeData.Add("max_" + buttonSlot, 0);
            }
            else
            {
                maxCdTime = GameManager.Instance.singleModeData["max_" + buttonSlot];
            }

            if (!GameManager.Instance.singleModeData.ContainsKey(buttonSlot))
            {
                GameManager.Instance.singleModeData.Add(buttonSlot, 0);
            }
            else
            {
                coolDownTime = GameManager.Instance.singleModeData[buttonSlot];
            }
        }

        protected void Start()
        {
            if (onInit != null)
            {
                onInit();
            }
        }

        protected void OnEnable()
        {
            if (isOfflineCd)
            {
                if (!GameManager.Instance.singleModeData.ContainsKey("start_" + buttonSlot))
                {
                    GameManager.Instance.singleModeData.Add("start_" + buttonSlot, 0);
                }
                // Seconds since 1970-01-01 by the local clock, matching the stamp that
                // OfflineCoolDown writes. Example: 40 s saved with a stamp 15 s old leaves 25 s. A
                // stamp created just now as 0 counts the whole span since 1970 as elapsed, so the
                // remainder drops far below zero and nothing starts.
                DateTime dt = new DateTime(1970, 1, 1);
                TimeSpan ts = DateTime.Now - dt;
                long unixt = (long)ts.TotalSeconds;
                coolDownTime = this.coolDownTime - ((float)(unixt - GameManager.Instance.singleModeData["start_" + buttonSlot]));
            }

            if (coolDownTime > 0)
            {
                StartCoolDown(coolDownTime);
            }
        }

        protected void Update()
        {
            // Moves the fill a deltaTime fraction of the gap each frame instead of jumping. For
            // example, 15 s left of 60 targets 0.25. The overlay is hidden only once the fill
            // reaches 0 or less.
            if (layer.fillAmount > 0f)
            {
                layer.fillAmount = Mathf.Lerp(layer.fillAmount, MMMaths.Remap(coolDownTime, 0f, maxCdTime, 0f, 1f), 1.0f * Time.deltaTime);
            }
            else
            {
                layerOverlay.SetActive(false);
            }
        }

        public void StartCoolDown(float time)
        {
            // Stops any running countdown first, so that two coroutines never decrement the same
            // remainder.
            StopAllCoroutines();
            // A nonzero maximum is kept, so a resumed cooldown keeps its scale: 20 s left of a
            // stored 60 starts the fill at about 0.33.
            maxCdTime = (maxCdTime == 0) ? time : maxCdTime;
            GameManager.Instance.singleModeData["max_" + buttonSlot] = (long)maxCdTime;
            coolDownTime = time;
            GetComponent<Button>().interactable = false;
            layer.fillAmount = MMMaths.Remap(coolDownTime, 0f, maxCdTime, 0f, 1f);
            layer.gameObject.SetActive(true);
            layerOverlay.SetActive(true);
            numberText.text = ConverSecondToMin(Mathf.FloorToInt(time));
            numberText.gameObject.SetActive(true);
            StartCoroutine(coolDownText());
            OfflineCoolDown();
            if (onCoolDownStart != null)
            {
                onCoolDownStart();
            }
        }

        protected IEnumerator coolDownText()
        {
            while (coolDownTime > 0)
            {
                // The value is decremented before the wait. Starting from 3, the label reads 2 at
                // once, then 1 and 0 a second apart, and the button comes back a second after 0.
                coolDownTime--;
                numberText.text = ConverSecondToMin(Mathf.FloorToInt(coolDownTime));
                // Saved on every tick so that Awake can restore the remainder, with the time of
                // the tick that OnEnable measures the time away from.
                GameManager.Instance.singleModeData[buttonSlot] = (long)coolDownTime;
                OfflineCoolDown();
                yield return new WaitForSeconds(1);
            }
            layer.gameObject.SetActive(false);
            numberText.gameObject.SetActive(false);
            GetComponent<Button>().interactable = true;
            // For a whole-second start the loop ends at exactly 0. This clears the maximum, so the
            // next StartCoolDown adopts its own time.
            maxCdTime = coolDownTime;
            GameManager.Instance.singleModeData["max_" + buttonSlot] = (long)coolDownTime;
            if (onCoolDownDone != null)
            {
                onCoolDownDone();
            }
            yield return true;
        }

        /// <summary>
        /// Splits whole seconds into hours, minutes and seconds, each padded to two digits. Hours
        /// show only when nonzero and are not capped: 3725 gives "01 : 02 : 05" and 125 gives "02 :
        /// 05".
        /// </summary>
        public string ConverSecondToMin(int second)
        {
            int hour = (second / 3600);
            int min = (second % 3600) / 60;
            int sec = (second % 3600) % 60;

            string hourStr = "00";
            string minStr = "00";
            string secStr = "00";

            if (hour < 10)
            {
                hourStr = "0" + hour;
            }
            else
            {
                hourStr = hour.ToString();
            }
            if (min < 10)
            {
                minStr = "0" + min;
            }
            else
            {
                minStr = min.ToString();
            }
            if (sec < 10)
            {
                secStr = "0" + sec;
            }
            else
            {
                secStr = sec.ToString();
            }

            if (hour > 0)
            {
                return hourStr + " : " + minStr + " : " + secStr;
            }
            else
            {
                return minStr + " : " + secStr;
            }
        }

        /// <summary>
        /// Stamps the time of the saved remainder, which OnEnable measures offline time against.
        /// </summary>
        protected void OfflineCoolDown()
        {
            if (isOfflineCd)
            {
                DateTime dt = new DateTime(1970, 1, 1);
                TimeSpan ts = DateTime.Now - dt;
                GameManager.Instance.singleModeData["start_" + buttonSlot] = (long)ts.TotalSeconds;
            }
        }
    }
}
