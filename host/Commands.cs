using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;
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
    /// Runs frames of 1/60 s until that much time has passed, or the game quits.
    /// </summary>
    public void Wait(float seconds)
    {
        int frames = Mathf.Max(1, (int)Math.Round(seconds / FrameTime));
        for (int i = 0; i < frames && !EngineHost.QuitRequested; i++)
        {
            EngineHost.Step(FrameTime);
        }
    }

    public void Click(string name)
    {
        Button button = Find(name)?.GetComponent<Button>();
        if (button == null)
        {
            Console.WriteLine("click: no active button " + name);
            return;
        }
        button.OnPointerClick(new PointerEventData(EventSystem.current));
    }

    /// <summary>
    /// Prints the text of every active Text, then the selected object.
    /// </summary>
    public void Show()
    {
        foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
        {
            Console.WriteLine(EngineHost.LogPrefix + "  " + text.name + ": " + text.text);
        }
        GameObject selected = EventSystem.current != null ? EventSystem.current.currentSelectedGameObject : null;
        Console.WriteLine(EngineHost.LogPrefix + "  selected: " + (selected != null ? selected.name : "none"));
    }

    public static GameObject Find(string name)
    {
        return GameObject.Find(name);
    }
}
