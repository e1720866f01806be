using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using MoreMountains.Tools;

/// <summary>
/// Adding this script to a Start screen will let you define a delay and optionnal fade before loading the first level
/// This script should be put on a persistent single object. 
/// </summary>
public class StartScreen : MonoBehaviour 
{
    /// The fade to use with this menu
    public Image Fader;
    /// The name of the first level to load 
    public string NextLevel;
    /// The amount of seconds to wait (after a click or at start) 
    public float AutoSkipDelay;

    /// how long we'll wait after a click or autoskip has been triggered
    protected float _delayAfterClick = 1.0f;
    /// set once a load is on its way, so a later press starts no second one
    protected bool _loading;
    
	// Use this for initialization
	protected virtual void Start ()
    {
        // Fades the screen in from black over one second.
        FaderOn(false, 1.0f);
        // A positive AutoSkipDelay both starts the load and becomes the fade length used by a
        // later press.
        if (AutoSkipDelay>0)
        {
            _delayAfterClick = AutoSkipDelay;
            StartCoroutine(LoadFirstLevel());
        }
	}

    protected virtual void Update()
    {
        // The "Player1_Jump" input must exist in the Input settings or this call throws every
        // frame.
        if (!Input.GetButtonDown("Player1_Jump"))
        {
            return;
        }
        else
        {
            ButtonPressed();
        }
    }
    /// <summary>
    /// Triggers fade and loading after a delay
    /// </summary>
    public virtual void ButtonPressed()
    {
        if (_loading)
        {
            return;
        }
        FaderOn(true, _delayAfterClick);
        StartCoroutine(LoadFirstLevel());
    }

    /// <summary>
    /// Wait for a delay and loads the first level
    /// </summary>
    /// <returns>The first level.</returns>
    protected virtual IEnumerator LoadFirstLevel()
    {
        _loading = true;
        yield return new WaitForSeconds(_delayAfterClick);
        LoadingSceneManager.LoadScene(NextLevel);
    }

    /// <summary>
    /// Fades on or off the starting screen
    /// </summary>
    /// <param name="state">If set to <c>true</c> state.</param>
    public virtual void FaderOn(bool state, float duration)
    {
        if (Fader!=null)
        {
            Fader.gameObject.SetActive(true);
            if (state)
            {
                StartCoroutine(MMFade.FadeImage(Fader, duration, new Color(0f, 0f, 0f, 1f)));
            }
            else
            {
                StartCoroutine(MMFade.FadeImage(Fader,duration,new Color (0f,0f,0f,0f)));
            }
        }
    }
}
