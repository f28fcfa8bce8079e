using System;
using UnityEngine;

/// <summary>
/// One entry of the builder special abilities inventory: the ability and how it is shown.
/// </summary>
[Serializable]
public class BuilderSpecialAbilityData
{
    public BuilderSpecialAbilities.SpecialAbility Type;
    public string DisplayName;
    public Sprite Icon;
}
