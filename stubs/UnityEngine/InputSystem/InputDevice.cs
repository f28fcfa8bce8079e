// Stand-in for Unity's UnityEngine.InputSystem.InputDevice and InputSystem (plain engine replacement for this project).
using System.Collections.Generic;

namespace UnityEngine.InputSystem
{
    /// <summary>
    /// A device a player can be paired with, such as a keyboard or a gamepad.
    /// </summary>
    public class InputDevice
    {
        public string name { get; internal set; }
        public string layout { get; internal set; }
    }

    /// <summary>
    /// The devices known to the input system; the host adds one for each joining controller.
    /// </summary>
    public static class InputSystem
    {
        private static readonly List<InputDevice> s_Devices = new List<InputDevice>();
        internal static readonly List<InputAction> s_EnabledActions = new List<InputAction>();

        /// <summary>
        /// Every enabled action, those of PlayerInputs and of generated input classes alike.
        /// </summary>
        public static List<InputAction> ListEnabledActions()
        {
            return new List<InputAction>(s_EnabledActions);
        }

        /// <summary>
        /// Adds a device of the layout ("Keyboard", "Gamepad"); its name gets a number when taken.
        /// </summary>
        public static InputDevice AddDevice(string layout)
        {
            string uniqueName = layout;
            for (int i = 1; s_Devices.Exists(d => d.name == uniqueName); i++)
            {
                uniqueName = layout + i;
            }
            InputDevice device = new InputDevice { layout = layout, name = uniqueName };
            s_Devices.Add(device);
            return device;
        }
    }
}
