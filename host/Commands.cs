using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Runs the script commands, one a line, against the running game. NAME is an active object's name,
/// or a path "Parent/Child" where names repeat.
/// </summary>
public partial class Commands
{
    public const float FrameTime = 1f / 60f;

    public void Execute(string line)
    {
        string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#"))
        {
            return;
        }
        string rest = words.Length > 1 ? words[1].Trim() : "";
        try
        {
            switch (words[0])
            {
                case "wait":
                    Wait(float.Parse(rest, CultureInfo.InvariantCulture));
                    break;
                case "click":
                    Click(rest);
                    break;
                case "show":
                    Show();
                    break;
                case "toggle":
                    Toggle(rest);
                    break;
                case "type":
                    Type(rest);
                    break;
                case "move":
                    Move(rest);
                    break;
                case "join":
                    Join(rest);
                    break;
                case "input":
                    Input(rest);
                    break;
                case "hover":
                    Hover(rest);
                    break;
                case "submit":
                    Submit(rest);
                    break;
                case "inspect":
                    Inspect(rest);
                    break;
                default:
                    Console.WriteLine("Unknown command: " + line);
                    break;
            }
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }

    /// <summary>
    /// Runs frames of 1/60 s until that much time has passed, or the game quits; the cloud's clock
    /// moves on with them.
    /// </summary>
    public void Wait(float seconds)
    {
        for (int i = 0; i < Frames(seconds) && !EngineHost.QuitRequested; i++)
        {
            EngineHost.Step(FrameTime);
            PhotonServer.Cloud.Advance(FrameTime);
        }
    }

    public static int Frames(float seconds)
    {
        return Mathf.Max(1, (int)Math.Round(seconds / FrameTime));
    }

    public void Click(string name)
    {
        if (!ExecuteEvents.Execute(Find(name), new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler))
        {
            Console.WriteLine("click: nothing to click at " + name);
        }
    }

    /// <summary>
    /// Prints the active scene's name, the text of every active Text, the value of every active
    /// ProgressBar, then the selected object.
    /// </summary>
    public void Show()
    {
        Console.WriteLine(EngineHost.LogPrefix + "  scene: " + SceneManager.GetActiveScene().name);
        foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
        {
            Console.WriteLine(EngineHost.LogPrefix + "  " + text.name + ": " + text.text);
        }
        foreach (ProgressBar bar in UnityEngine.Object.FindObjectsOfType<ProgressBar>())
        {
            Console.WriteLine(EngineHost.LogPrefix + "  " + bar.name + ": " + bar.current + "/" + bar.maximum);
        }
        GameObject selected = EventSystem.current != null ? EventSystem.current.currentSelectedGameObject : null;
        Console.WriteLine(EngineHost.LogPrefix + "  selected: " + (selected != null ? selected.name : "none"));
    }

    /// <summary>
    /// The active object of that name; where none has it, "PlayerN" is the object of the Input
    /// System's player N (counted from 1, as in "input"), "Fighter1", "Builder2"... the match's
    /// player in that slot, and "PlayerN/CHILD" or "Fighter1/CHILD" an active object of that name
    /// under it.
    /// </summary>
    public static GameObject Find(string name)
    {
        GameObject found = GameObject.Find(name);
        string[] parts = name.Split('/', 2);
        VersusPlayerManager match = UnityEngine.Object.FindObjectOfType<VersusPlayerManager>();
        System.Reflection.PropertyInfo slot = typeof(VersusPlayerManager).GetProperty(parts[0]);
        if (found == null && match != null && slot?.PropertyType == typeof(GameObject))
        {
            found = (GameObject)slot.GetValue(match);
            found = found != null && parts.Length > 1 ? UI.Find(found.transform, parts[1]) : found;
        }
        else if (found == null && parts[0].StartsWith("Player") && int.TryParse(parts[0].Substring(6), out int number))
        {
            found = UnityEngine.InputSystem.PlayerInput.GetPlayerByIndex(number - 1)?.gameObject;
            found = found != null && parts.Length > 1 ? UI.Find(found.transform, parts[1]) : found;
            found = found != null && found.activeInHierarchy ? found : null;
        }
        return found;
    }
}
