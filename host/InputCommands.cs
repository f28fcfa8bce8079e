using System;

/// <summary>
/// The script commands that reach the game's selectables and the Input System's players.
/// </summary>
public partial class Commands
{
    public void Toggle(string rest) { Console.WriteLine("toggle: not available yet"); }
    public void Type(string rest) { Console.WriteLine("type: not available yet"); }
    public void Move(string rest) { Console.WriteLine("move: not available yet"); }
    public void Join(string rest) { Console.WriteLine("join: not available yet"); }
    public void Input(string rest) { Console.WriteLine("input: not available yet"); }
}
