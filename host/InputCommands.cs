using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;

/// <summary>
/// The script commands that reach the game's selectables and the Input System's players.
/// </summary>
public partial class Commands
{
    /// <summary>
    /// "toggle NAME on|off" sets the toggle as a click would, raising its change.
    /// </summary>
    public void Toggle(string rest)
    {
        string[] words = rest.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        UnityEngine.UI.Toggle toggle = Find(words[0])?.GetComponent<UnityEngine.UI.Toggle>();
        if (toggle == null)
        {
            Console.WriteLine("toggle: no active toggle " + words[0]);
            return;
        }
        toggle.isOn = words.Length > 1 && words[1] == "on";
    }

    /// <summary>
    /// "type NAME TEXT" puts the text in the input field.
    /// </summary>
    public void Type(string rest)
    {
        string[] words = rest.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        InputField field = Find(words[0])?.GetComponent<InputField>();
        if (field == null)
        {
            Console.WriteLine("type: no active input field " + words[0]);
            return;
        }
        field.text = words.Length > 1 ? words[1] : "";
    }

    /// <summary>
    /// "move NAME left|right|up|down" sends a move to the object's move handlers.
    /// </summary>
    public void Move(string rest)
    {
        string[] words = rest.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        GameObject target = Find(words[0]);
        if (words.Length < 2 || !Enum.TryParse(words[1], true, out MoveDirection direction)
            || !ExecuteEvents.Execute(target, new AxisEventData(EventSystem.current) { moveDir = direction }, ExecuteEvents.moveHandler))
        {
            Console.WriteLine("move: nothing to move on " + rest);
        }
    }

    /// <summary>
    /// "join Keyboard|Gamepad" connects a new device and joins it as a player.
    /// </summary>
    public void Join(string layout)
    {
        if (PlayerInputManager.instance == null)
        {
            Console.WriteLine("join: no player input manager");
            return;
        }
        PlayerInput player = PlayerInputManager.instance.JoinPlayer(-1, -1, null, InputSystem.AddDevice(layout));
        Console.WriteLine(EngineHost.LogPrefix + (player == null ? "join: no free player" : "joined player " + (player.playerIndex + 1) + " on " + player.devices[0].name));
    }

    /// <summary>
    /// "input PLAYER ACTION [VALUE]": PLAYER counts from 1; VALUE is a number or "x,y". Without a
    /// value the action is pressed for one frame and released.
    /// </summary>
    public void Input(string rest)
    {
        string[] words = rest.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        PlayerInput player = words.Length > 1 && int.TryParse(words[0], out int number) ? PlayerInput.GetPlayerByIndex(number - 1) : null;
        // An action the player's own asset lacks reaches a generated input class's (PlayerInputActions),
        // whose actions listen to every device.
        InputAction action = player == null ? null : player.actions.FindAction(words[1])
            ?? InputSystem.ListEnabledActions().Find(a => a.actionMap?.asset == null && a.name == words[1]);
        if (action == null)
        {
            Console.WriteLine("input: no player or action " + rest);
            return;
        }
        if (words.Length < 3)
        {
            // Held for one frame, as a tap is, so the game's Update sees the press.
            action.SetControlValue(1f);
            Wait(FrameTime);
            action.SetControlValue(0f);
            return;
        }
        string[] parts = words[2].Split(',');
        float x = float.Parse(parts[0], CultureInfo.InvariantCulture);
        action.SetControlValue(parts.Length > 1 ? (object)new Vector2(x, float.Parse(parts[1], CultureInfo.InvariantCulture)) : x);
    }
}
