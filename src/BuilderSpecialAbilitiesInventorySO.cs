/*
 * Holds an asset-defined list of builder special abilities and finds an entry by type with a
 * linear scan. It returns the first match, or null when none matches or the array is empty.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "BuilderSpecialAbilitiesInventory", menuName = "ScriptableObjects/BuilderSpecialAbilitiesInventory", order = 3)]
public class BuilderSpecialAbilitiesInventorySO : ScriptableObject
{
    public BuilderSpecialAbilityData[] SpecialAbilities;

    public BuilderSpecialAbilityData GetSpecialAbility(BuilderSpecialAbilities.SpecialAbility specialAbilityType)
    {
        foreach (BuilderSpecialAbilityData specialAbility in SpecialAbilities)
        {
            if (specialAbility.Type == specialAbilityType)
                return specialAbility;
        }
        return null;
    }
}
