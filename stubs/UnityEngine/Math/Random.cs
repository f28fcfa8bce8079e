// Stand-in for Unity's UnityEngine.Random (plain engine replacement for this project).
namespace UnityEngine
{
    /// <summary>
    /// Random numbers; int ranges exclude the maximum.
    /// </summary>
    public static class Random
    {
        private static readonly System.Random _random = new System.Random();

        public static int Range(int minInclusive, int maxExclusive)
        {
            return maxExclusive <= minInclusive ? minInclusive : _random.Next(minInclusive, maxExclusive);
        }
    }
}
