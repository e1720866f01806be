/*
 * Runs a tutorial dialog under a TutorialManager parent. It can freeze the fight while open, types
 * each Dialogue line word by word and shows only the nextActivePanel entry for the current line.
 * Clicks on clickTarget objects advance the lines; an object without a Button gets one added.
 * After the last line the dialog hides itself, enables the touchWeapon collider and unfreezes the
 * fight. It records its object name and the current wave in the manager once.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Combo;
using MoreMountains.Tools;

public class Dialog : MonoBehaviour
{
    [HideInInspector]
    public TutorialManager tutorialManager;
    public GameObject[] nextActivePanel;
    public GameObject[] clickTarget;
    [Multiline]
    public string[] Dialogue;
    public Text textHolder;

    int currentIndex;
    int totalDialogue;

    public bool isFreeze = true;

    void Start()
    {
        // Needs a TutorialManager on the direct parent. isFreeze is read here and again at the
        // end, so changing it in between leaves the two calls unmatched.
        tutorialManager = transform.parent.GetComponent<TutorialManager>();
        if (isFreeze)
        {
            tutorialManager.fightManager.FreezeAll();
        }

        totalDialogue = Dialogue.Length;
        StartDialogue(currentIndex);

        foreach (GameObject targetGO in clickTarget)
        {
            if (targetGO.GetComponent<Button>() != null)
            {
                targetGO.GetComponent<Button>().onClick.AddListener(StartNextDialogue);
            }
            else
            {
                targetGO.AddComponent<Button>().onClick.AddListener(StartNextDialogue);
            }
        }
    }

    public void StartNextDialogue()
    {        
        if (currentIndex + 1 < totalDialogue)
        {
            StartDialogue(currentIndex + 1); 
        }
        else
        {
            gameObject.SetActive(false);
            GameManager.Instance.touchWeapon.GetComponent<BoxCollider2D>().enabled = true; // touch anywhere
            // Only the first completion under this object name is recorded, so running the dialog
            // again keeps the earlier wave.
            if (!tutorialManager.tutorial_done_list.Contains(gameObject.name))
            {                
                tutorialManager.tutorial_done_list.Add(gameObject.name);
                tutorialManager.lastTutorWave = tutorialManager.fightManager.currentWave;
            }            
            foreach (GameObject targetGO in clickTarget)
            {
                targetGO.GetComponent<Button>().onClick.RemoveListener(StartNextDialogue);
            }

            if (isFreeze)
            {
                tutorialManager.fightManager.UnFreezeAll();
            }
        }
    }

    public void StartDialogue(int index)
    {        
        textHolder.text = string.Empty;
        // Stops the previous typing, so a click during a line does not mix two lines in
        // textHolder.
        StopAllCoroutines();        
        StartCoroutine(ShowText(Dialogue[index], textHolder));
        currentIndex = index;
        // Hides every panel first, so the one at index is the only panel this call leaves on.
        foreach (GameObject nextActive in nextActivePanel)
        {
            if (nextActive != null)
            {
                nextActive.SetActive(false);
            }
        }
        
        if (index < nextActivePanel.Length && nextActivePanel[index] != null)
        {
            nextActivePanel[index].SetActive(true);
        }
    }

    public void ActivePanelByIndex(int index)
    {
        nextActivePanel[index].SetActive(true);
    }

    IEnumerator ShowText(string allText, Text UIObj)
    {
        yield return new WaitForSeconds(0.5f);

        // Split() with no arguments splits on whitespace, so words appear 0.1 s apart, each
        // followed by a space. The final assignment then replaces the text with the exact
        // original, spacing and line breaks included.
        string[] arrayStr = allText.Split();
        foreach (string str in arrayStr)
        {
            UIObj.text += str + " ";
            yield return new WaitForSeconds(0.1f);
        }

        UIObj.text = allText;
        yield return true;
    }

    public void OpenMenu(string name)
    {
        // Finds a child of the menu window by this name and toggles it through the one-argument
        // MenuHandle.OpenMenu, which logs it for Escape.
        Singleton<GUIManager>.Instance._menuHandle.OpenMenu(Singleton<GUIManager>.Instance._menuHandle.window.transform.Find(name).gameObject);
    }
}
