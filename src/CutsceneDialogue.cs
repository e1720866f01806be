/*
 * Plays a cutscene line by line. Each Dialogue entry is typed into textHolder one character at a
 * time, and the nextActivePanel entry at the same index is restarted with it. A click on any
 * clickTarget button advances to the next line. Leaving a line fires its panel's Close animator
 * trigger and its button onClick, then hides the panel 1.2 s later. After the last line the
 * listeners are removed and the object turns itself off 2 s later.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class CutsceneDialogue : MonoBehaviour
{
    public GameObject[] nextActivePanel;
    public GameObject[] clickTarget;
    public GameObject iconNext;
    [Multiline]
    public string[] Dialogue;
    public Text textHolder;

    int currentIndex = -1;
    int totalDialogue;
    Queue<int> closingPanels = new Queue<int>();

    void Start()
    {
        totalDialogue = Dialogue.Length;
        StartDialogue(0);

        foreach (GameObject targetGO in clickTarget)
        {
            targetGO.GetComponent<Button>().onClick.AddListener(StartNextDialogue);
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
            ClosePreviousdialogue();
            foreach (GameObject targetGO in clickTarget)
            {
                targetGO.GetComponent<Button>().onClick.RemoveListener(StartNextDialogue);
            }            
            // The final line's close, including its 1.2 s delayed hide, is started before this 2 s
            // wait.
            Invoke("UnactiveAfterTime", 2);
        }
    }

    public void StartDialogue(int index)
    {        
        // Runs before currentIndex changes, so it closes the panel of the line being left (none
        // before the first line).
        ClosePreviousdialogue();
        currentIndex = index;
        StartCoroutine(ShowText(Dialogue[index], textHolder));
        if (index < nextActivePanel.Length && nextActivePanel[index] != null)
        {
            // Turning the panel off and on forces a fresh enable, even when it is still active,
            // for example during its own 1.2 s close window.
            nextActivePanel[index].SetActive(false);
            nextActivePanel[index].SetActive(true);
        }
    }

    public void ClosePreviousdialogue()
    {
        iconNext.SetActive(false);
        textHolder.text = string.Empty;
        StopAllCoroutines();
        if (currentIndex < 0 || currentIndex >= nextActivePanel.Length || nextActivePanel[currentIndex] == null)
        {
            return;
        }
        // Every non-null panel must have an Animator.
        nextActivePanel[currentIndex].GetComponent<Animator>().SetTrigger("Close");

        // run event
        if (nextActivePanel[currentIndex].GetComponent<Button>() != null
            && nextActivePanel[currentIndex].GetComponent<Button>().onClick != null)
        {
            nextActivePanel[currentIndex].GetComponent<Button>().onClick.Invoke();
        }

        // unactive after show  effect
        closingPanels.Enqueue(currentIndex);
        Invoke("UnActivePreviousDialog", 1.2f);
    }

    /// <summary>
    /// Fires 1.2 s after the close trigger and hides the panel that was closed then.
    /// </summary>
    public void UnActivePreviousDialog()
    {
        nextActivePanel[closingPanels.Dequeue()].SetActive(false);
    }

    public void ActivePanelByIndex(int index)
    {
        nextActivePanel[index].SetActive(true);
    }

    IEnumerator ShowText(string allText, Text UIObj)
    {
        yield return new WaitForSeconds(0.5f);
        for (int i = 0; i < allText.Length; i++)
        {
            UIObj.text += allText[i];
            // A 0.001 s wait still resumes no earlier than the next frame, so typing runs at about
            // one character per frame.
            yield return new WaitForSeconds(0.001f);
        }

        UIObj.text = allText;
        if (iconNext != null)
        {
            // The Next icon appears only once the whole line is shown.
            iconNext.SetActive(true);
        }
        yield return true;
    }

    public void UnactiveAfterTime()
    {
        gameObject.SetActive(false);
    }
}
