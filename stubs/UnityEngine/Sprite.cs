// Stand-in for Unity's UnityEngine.Sprite (plain engine replacement for this project).
namespace UnityEngine
{
    /// <summary>
    /// An image asset; here only a named placeholder that UI and renderers reference.
    /// </summary>
    public sealed class Sprite : Object
    {
    }
}
