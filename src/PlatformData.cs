using System;
using UnityEngine;

/// <summary>
/// One entry of the platforms inventory: what a builder's platform slot places and what it costs.
/// </summary>
[Serializable]
public class PlatformData
{
    /// <summary>
    /// Normal and Heavy have no ability; Normal comes first so an unset slot holds a plain
    /// platform.
    /// </summary>
    public enum PlatformType
    {
        Normal,
        Heavy,
        Trap,
        Fragile,
        Slow,
        Agility,
        Barrier,
        Strength,
        Stun
    }

    public PlatformType Type;
    public string DisplayName;
    public Sprite platformIcon;
    public float CooldownTime;
    public float FuelCost;
    public GameObject Prefab;
}
