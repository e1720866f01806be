// Plays the engine's part for the program and the tests: loads a scene, runs frames of 0.05 s
// and turns typed commands into input (taps, clicks, keys, pause, quit), then reports the texts
// on screen and the exceptions game code threw (Engine.Errors).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Combo;
using TouchScript.Gestures;
using UnityEngine;
using UnityEngine.UI;

public class Host
{
    public const float Frame = 0.05f;

    int reported;

    /// <summary>True once OnApplicationQuit has been sent (the quit command, or the game's Application.Quit).</summary>
    public bool Quitted { get; private set; }

    public Host(string saveFolder)
    {
        Application.persistentDataPath = Path.GetFullPath(saveFolder);
        Engine.Reset();
        IronSourceEvents.Reset();
        Scenes.Register();
    }

    /// <summary>Loads the scene and runs its first frame.</summary>
    public void Start(string scene = "Start")
    {
        Engine.LoadScene(scene);
        Engine.Step(Frame);
    }

    /// <summary>A live object (active or not) by scene path, e.g. "HUD/Wave"; null if none.</summary>
    public GameObject Find(string path)
    {
        return Engine.Find(path);
    }

    /// <summary>The text of the Text at that path; null if there is none.</summary>
    public string Text(string path)
    {
        GameObject go = Find(path);
        return go == null || go.GetComponent<Text>() == null ? null : go.GetComponent<Text>().text;
    }

    /// <summary>Runs one command and returns what it prints, then a line per new error.</summary>
    public string Do(string command)
    {
        string[] words = command.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
        string arg = words.Length > 1 ? words[1].Trim() : "";
        string output = "";
        switch (words.Length == 0 ? "" : words[0])
        {
            case "":
                break;
            case "wait":
                float seconds;
                if (float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) && seconds >= 0f)
                {
                    Engine.Run(seconds, Frame);
                }
                else
                {
                    output = "wait: give the seconds, e.g. wait 10";
                }
                break;
            case "tap":
                output = Tap();
                break;
            case "click":
                output = Click(arg);
                break;
            case "key":
                output = Key(arg);
                break;
            case "look":
                output = Look();
                break;
            case "pause":
                Engine.Pause(true);
                break;
            case "resume":
                Engine.Pause(false);
                break;
            case "quit":
                Engine.Quit();
                Quitted = true;
                break;
            default:
                output = "commands: wait SECONDS, tap, click PATH, key NAME, look, pause, resume, quit";
                break;
        }
        if (Engine.QuitRequested && !Quitted)
        {
            Engine.Quit();
            Quitted = true;
        }
        return string.Join("\n", new[] { output }.Concat(NewErrors()).Where(line => line.Length > 0));
    }

    /// <summary>A press on the touch weapon at the nearest living enemy (or at the weapon), then a frame.</summary>
    string Tap()
    {
        TouchWeapon weapon = UnityEngine.Object.FindObjectOfType<TouchWeapon>();
        if (weapon == null)
        {
            return "tap: no touch weapon in this scene";
        }
        Vector3 point = weapon.transform.position;
        SpineEnemyController target = UnityEngine.Object.FindObjectsOfType<SpineEnemyController>()
            .Where(enemy => enemy._currentState != State.Death)
            .OrderBy(enemy => Vector3.Distance(enemy.transform.position, weapon.transform.position))
            .FirstOrDefault();
        if (target != null)
        {
            point = target.transform.position;
        }
        bool pressed = Catch(() => weapon.GetComponent<PressGesture>().Press(point));
        Engine.Step(Frame);
        return pressed ? "" : "tap: the touch area is off";
    }

    string Click(string path)
    {
        GameObject go = Find(path);
        if (go == null || !go.activeInHierarchy)
        {
            return "click: no active object at " + path;
        }
        Button button = go.GetComponent<Button>();
        if (button == null)
        {
            return "click: " + path + " is not a button";
        }
        if (!button.interactable)
        {
            return "click: " + path + " is not interactable";
        }
        Catch(() => { button.onClick.Invoke(); return true; });
        Engine.Step(Frame);
        return "";
    }

    /// <summary>A KeyCode by name (Escape, Space...), else an Input button name (Player1_Jump).</summary>
    string Key(string name)
    {
        KeyCode key;
        if (Enum.TryParse(name, true, out key) && !char.IsDigit(name[0]))
        {
            Engine.Press(key);
        }
        else if (name.Length > 0)
        {
            Engine.Press(name);
        }
        else
        {
            return "key: give a key or button name, e.g. key Escape";
        }
        Engine.Step(Frame);
        return "";
    }

    /// <summary>Each active, non-empty Text: "path: text".</summary>
    public string Look()
    {
        var lines = new List<string>();
        foreach (GameObject root in Engine.Roots)
        {
            Walk(root.transform, lines);
        }
        return string.Join("\n", lines);
    }

    static void Walk(Transform t, List<string> lines)
    {
        if (!t.gameObject.activeInHierarchy)
        {
            return;
        }
        Text text = t.GetComponent<Text>();
        if (text != null && text.enabled && text.text.Length > 0)
        {
            lines.Add(Engine.PathOf(t.gameObject) + ": " + text.text);
        }
        foreach (Transform child in t)
        {
            Walk(child, lines);
        }
    }

    /// <summary>Game code run by the host outside a frame (a click's listeners, a press's handlers):
    /// an exception is recorded in Engine.Errors, as the engine logs it.</summary>
    static bool Catch(Func<bool> action)
    {
        try
        {
            return action();
        }
        catch (Exception e)
        {
            Console.Error.WriteLine("Exception in host input: " + e);
            Engine.Errors.Add(e);
            return true;
        }
    }

    IEnumerable<string> NewErrors()
    {
        for (; reported < Engine.Errors.Count; reported++)
        {
            Exception e = Engine.Errors[reported];
            string[] frames = (e.StackTrace ?? "").Split('\n').Select(line => line.Trim()).ToArray();
            string top = frames.FirstOrDefault(line => !line.StartsWith("at System.")) ?? frames[0];
            yield return "error: " + e.GetType().Name + ": " + e.Message + (top.Length > 0 ? " (" + top + ")" : "");
        }
    }
}
