using System;
using UnityEngine;

/// <summary>
/// One entry of the fighter special abilities inventory: the ability and how it is shown.
/// </summary>
[Serializable]
public class FighterSpecialAbilityData
{
    public SpecialAbilities.SpecialAbility Type;
    public string DisplayName;
    public Sprite Icon;
}
