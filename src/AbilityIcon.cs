/*
 * Shows one ability as an image and a label. Each typed Set overload looks its value up in its own
 * inventory asset and passes that entry's sprite and display name to Set(Sprite, string), which
 * writes them to the UI. The fighter, builder and platform overloads each need their matching
 * inventory field assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class AbilityIcon : MonoBehaviour
{
    [Header("Dictionaries")]
    public FighterSpecialAbilitiesInventorySO FighterSpecialAbilitiesInventory;
    public BuilderSpecialAbilitiesInventorySO BuilderSpecialAbilitiesInventory;
    public PlatformsInventorySO PlatformsInventory;

    [Header("UI")]
    public Image AbilityImage;
    public Text AbilityText;

    // === PUBLIC METHODS ===
    public void Set(Sprite abilitySprite, string abilityName)
    {
        AbilityImage.sprite = abilitySprite;
        AbilityText.text = abilityName;
    }

    public void Set(SpecialAbilities.SpecialAbility fighterSpecialAbility)
    {
        // GetSpecialAbility returns null when no entry in the inventory has this type.
        FighterSpecialAbilityData fighterSpecialAbilityData = FighterSpecialAbilitiesInventory.GetSpecialAbility(fighterSpecialAbility);
        Set(fighterSpecialAbilityData.Icon, fighterSpecialAbilityData.DisplayName);
    }

    public void Set(BuilderSpecialAbilities.SpecialAbility builderSpecialAbility)
    {
        BuilderSpecialAbilityData builderSpecialAbilityData = BuilderSpecialAbilitiesInventory.GetSpecialAbility(builderSpecialAbility);
        Set(builderSpecialAbilityData.Icon, builderSpecialAbilityData.DisplayName);
    }

    public void Set(PlatformData.PlatformType platformType)
    {
        PlatformData platformData = PlatformsInventory.GetPlatform(platformType);
        Set(platformData.platformIcon, platformData.DisplayName);
    }
}
