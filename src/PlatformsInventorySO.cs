/*
 * Holds platform entries as an asset. GetPlatform scans them in order and returns the first with
 * the requested type, or null if none has it.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "PlatformsInventory", menuName = "ScriptableObjects/PlatformsInventory", order = 1)]
public class PlatformsInventorySO : ScriptableObject
{
    public PlatformData[] Platforms;

    public PlatformData GetPlatform(PlatformData.PlatformType platformType)
    {
        foreach (PlatformData platform in Platforms)
        {
            if (platform.Type == platformType)
                return platform;
        }
        return null;
    }
}
