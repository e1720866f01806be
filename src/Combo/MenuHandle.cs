/*
 * Drives the tabbed menu window. Opening a menu shows it inside window, hides the previous menu,
 * switches its tab (the child named "Btn" plus the menu name) to the "_active" sprite and disables
 * the touchWeapon collider. Closing sends the window's PlayMaker FSM to "MoveOut" and enables the
 * collider again. Logged menus go into menuLog so Escape can step back through them. Every frame,
 * the two upgrade badges are set from the update managers.
 */
using MoreMountains.Tools;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Combo
{
    public class MenuHandle : MonoBehaviour 
    {
        public GameObject _dailyGiftWindow;
        public GameObject _achievementWindow;
        public GameObject window;
        public MessageBox quitMessBox;
        public UpdateManager _updateManager;
        public ArtifactUpdateManager _artifactUpdateManager;
        public GameObject upgradeNotify;
        public GameObject globalUpgradeNotify;

        protected PlayMakerFSM fsm;
        protected GameObject currentActive;

        protected SpriteCollection menuSprite;
        protected List<GameObject> menuLog = new List<GameObject>();

        void Start () 
        {
            menuSprite = new SpriteCollection("Hero/UI/UI_1");
            fsm = window.GetComponent<PlayMakerFSM>();
            _updateManager.InitNotify();
        }

        private void Update()
        { 
            //Check key escape
            if (quitMessBox != null && Input.GetKeyDown(KeyCode.Escape))
            {
                // Escape order: daily gift first, then achievements, then the menu history. With
                // no history, or no menu open, it shows the quit box.
                if (_dailyGiftWindow.activeSelf)
                {
                    _dailyGiftWindow.SetActive(false);
                }
                else if (_achievementWindow.activeSelf)
                {
                    _achievementWindow.SetActive(false);
                }
                else if (menuLog.Count == 0 || currentActive == null)
                {
                    quitMessBox.gameObject.SetActive(true);
                }
                else if (menuLog.Count == 1)
                {
                    // With one entry left, Escape closes the current menu (it is active, so
                    // OpenMenu takes the Close path) and empties the history.
                    OpenMenu(currentActive, false);
                    menuLog.RemoveAt(menuLog.Count - 1);
                }
                else
                {
                    // Reopens the entry before the top without logging it and drops that entry.
                    // Log [A,B,C] reopens B and leaves [A,C], then A leaves [C], then C closes.
                    OpenMenu(menuLog[menuLog.Count - 2], false);
                    menuLog.RemoveAt(menuLog.Count - 2);
                }
            }

            NotifyUpgradeMenu();
            NotifyGlobalMenu();
        }

        public void QuitApplication()
        {
            Application.Quit();
        }

        /// <summary>
        /// A call with one argument binds to this overload rather than the one with the optional
        /// flag, so it always logs when it opens and does no null check.
        /// </summary>
        public void OpenMenu(GameObject menu)
        {         
            if (menu.activeSelf)
            {
                Close(menu);
            }
            else
            {
                Open(menu);
            }
        }

        /// <summary>
        /// Uses the toggle with currentActive, which must be open so that the Close path runs; the
        /// menu is not logged.
        /// </summary>
        public void CloseAllMenu()
        {
            OpenMenu(currentActive, false);
        }

        public void OpenMenu(GameObject menu, bool isLogAble = true)
        {
            if (menu != null && menu.activeSelf)
            {
                Close(menu);
            }
            else
            {
                Open(menu, isLogAble);
            }
        }

        /// <summary>
        /// If window was hidden, only the window is turned on. Otherwise the previous tab gets its
        /// plain sprite back and its menu is hidden. The new menu becomes currentActive and is
        /// logged unless isLogAble is false.
        /// </summary>
        public void Open(GameObject menu, bool isLogAble = true)
        {
            GameManager.Instance.touchWeapon.GetComponent<BoxCollider2D>().enabled = false;
            if (!window.activeSelf)
            {            
                window.SetActive(true);            
            }
            else if (currentActive != null)
            {
                // Both tab sprite lookups depend on names: the child "Btn"+menu name, and sprites
                // named after the menu and menu+"_active" in the "Hero/UI/UI_1" sheet.
                transform.Find("Btn" + currentActive.name).GetComponent<Image>().sprite = menuSprite.GetSprite(currentActive.name);
                currentActive.SetActive(false);            
            }
            menu.SetActive(true);
            currentActive = menu;
            if (isLogAble)
            {
                menuLog.Add(currentActive);
            }
            transform.Find("Btn" + currentActive.name).GetComponent<Image>().sprite = menuSprite.GetSprite(currentActive.name + "_active");        
        }

        public void Close(GameObject menu)
        {
            // The menu itself stays active, and hiding is left to the FSM's MoveOut state. Only
            // the tab sprite and currentActive are reset here; menuLog is not touched.
            fsm.SetState("MoveOut");
            GameManager.Instance.touchWeapon.GetComponent<BoxCollider2D>().enabled = true;
            if (currentActive != null)
            {
                transform.Find("Btn" + currentActive.name).GetComponent<Image>().sprite = menuSprite.GetSprite(currentActive.name);
            }
            currentActive = null;
        }

        public void UnactiveChildren()
        {
            foreach (Transform child in window.transform)
            {
                child.gameObject.SetActive(false);
            }   
            // Resetting the history means Escape shows the quit box next, until a new menu is
            // logged.
            menuLog = new List<GameObject>();
        }

        /// <summary>
        /// Called every frame from Update.
        /// </summary>
        public void NotifyUpgradeMenu()
        {
            if (_updateManager.NotifyCheck())
            {
                upgradeNotify.SetActive(true);
            }
            else
            {
                upgradeNotify.SetActive(false);
            }
        }

        public void NotifyGlobalMenu()
        {
            if (_artifactUpdateManager.CheckNotifyGlobalUpgrade())
            {
                globalUpgradeNotify.SetActive(true);
            }
            else
            {
                globalUpgradeNotify.SetActive(false);
            }
        }

    }
}
