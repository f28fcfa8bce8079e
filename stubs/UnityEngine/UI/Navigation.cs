// Stand-in for Unity's UnityEngine.UI.Navigation (plain engine replacement for this project).
using System;

namespace UnityEngine.UI
{
    /// <summary>
    /// How a selectable passes the selection on when moved from.
    /// </summary>
    [Serializable]
    public struct Navigation
    {
        [Flags]
        public enum Mode
        {
            None = 0,
            Horizontal = 1,
            Vertical = 2,
            Automatic = 3
        }

        public Mode mode;

        public static Navigation defaultNavigation => new Navigation { mode = Mode.Automatic };
    }
}
