/*
 * Holds the fighter special ability entries as an asset and looks one up by type. The scan runs in
 * array order, so the first entry with a matching type wins, and null means no match.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "FighterSpecialAbilitiesInventory", menuName = "ScriptableObjects/FighterSpecialAbilitiesInventory", order = 2)]
public class FighterSpecialAbilitiesInventorySO : ScriptableObject
{
    public FighterSpecialAbilityData[] SpecialAbilities;

    public FighterSpecialAbilityData GetSpecialAbility(SpecialAbilities.SpecialAbility specialAbilityType)
    {
        foreach (FighterSpecialAbilityData specialAbility in SpecialAbilities)
        {
            if (specialAbility.Type == specialAbilityType)
                return specialAbility;
        }
        return null;
    }
}
