using System;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// The game's three inventories, built once: one entry for every platform type and every special
/// ability, with a placeholder icon and a display name; platforms with a cooldown, a fuel cost and
/// their prefab.
/// </summary>
public static class Inventories
{
    // Seconds and fuel (of 100) per platform type, in PlatformType order: plain ones are cheap,
    // ability ones cost more.
    private static readonly float[] _cooldownTimes = { 1f, 3f, 5f, 1.5f, 5f, 5f, 4f, 5f, 6f };
    private static readonly float[] _fuelCosts = { 10f, 25f, 30f, 10f, 30f, 30f, 25f, 30f, 35f };

    private static PlatformsInventorySO _platforms;
    private static FighterSpecialAbilitiesInventorySO _fighterAbilities;
    private static BuilderSpecialAbilitiesInventorySO _builderAbilities;

    public static PlatformsInventorySO Platforms
    {
        get
        {
            if (_platforms == null)
            {
                _platforms = ScriptableObject.CreateInstance<PlatformsInventorySO>();
                _platforms.Platforms = Array.ConvertAll(Enum.GetValues<PlatformData.PlatformType>(), type => new PlatformData
                {
                    Type = type,
                    DisplayName = DisplayName(type),
                    platformIcon = UI.Sprite("Platform" + type + "Icon"),
                    CooldownTime = _cooldownTimes[(int)type],
                    FuelCost = _fuelCosts[(int)type],
                    Prefab = Prefabs.Platform(type)
                });
            }
            return _platforms;
        }
    }

    public static FighterSpecialAbilitiesInventorySO FighterAbilities
    {
        get
        {
            if (_fighterAbilities == null)
            {
                _fighterAbilities = ScriptableObject.CreateInstance<FighterSpecialAbilitiesInventorySO>();
                _fighterAbilities.SpecialAbilities = Array.ConvertAll(Enum.GetValues<SpecialAbilities.SpecialAbility>(), type => new FighterSpecialAbilityData
                {
                    Type = type,
                    DisplayName = DisplayName(type),
                    Icon = UI.Sprite("Fighter" + type + "Icon")
                });
            }
            return _fighterAbilities;
        }
    }

    public static BuilderSpecialAbilitiesInventorySO BuilderAbilities
    {
        get
        {
            if (_builderAbilities == null)
            {
                _builderAbilities = ScriptableObject.CreateInstance<BuilderSpecialAbilitiesInventorySO>();
                _builderAbilities.SpecialAbilities = Array.ConvertAll(Enum.GetValues<BuilderSpecialAbilities.SpecialAbility>(), type => new BuilderSpecialAbilityData
                {
                    Type = type,
                    DisplayName = DisplayName(type),
                    Icon = UI.Sprite("Builder" + type + "Icon")
                });
            }
            return _builderAbilities;
        }
    }

    /// <summary>
    /// "SuperSpeed" shows as "Super Speed".
    /// </summary>
    private static string DisplayName(Enum value)
    {
        return Regex.Replace(value.ToString(), "(?<=[a-z])(?=[A-Z])", " ");
    }
}
