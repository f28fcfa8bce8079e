// Stand-in for Unity's UnityEngine.Gizmos (plain engine replacement for this project).
namespace UnityEngine
{
    /// <summary>
    /// Editor scene-view drawing; there is no scene view here, so nothing is drawn (as in a player build).
    /// </summary>
    public static class Gizmos
    {
        public static void DrawWireSphere(Vector3 center, float radius)
        {
        }
    }
}
