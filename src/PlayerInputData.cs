using UnityEngine.InputSystem;

/// <summary>
/// A lobby player's input pairing, so the game scene can give the same devices and control scheme
/// to the player it spawns.
/// </summary>
public class PlayerInputData
{
    public int index;
    public string controlScheme;
    public InputDevice[] devices;

    public PlayerInputData(int index, string controlScheme, InputDevice[] devices)
    {
        this.index = index;
        this.controlScheme = controlScheme;
        this.devices = devices;
    }
}
