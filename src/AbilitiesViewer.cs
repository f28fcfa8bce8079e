using UnityEngine;

/// <summary>
/// Shows a special ability icon for every role, and three platform icons only for builders.
/// </summary>
public class AbilitiesViewer : MonoBehaviour
{
    [Header("Special Ability")]
    public AbilityIcon SpecialAbilityIcon;

    [Header("Platforms")]
    public GameObject Divider;
    public AbilityIcon Platform1AbilityIcon;
    public AbilityIcon Platform2AbilityIcon;
    public AbilityIcon Platform3AbilityIcon;

    void Start()
    {
        ShowHidePlatforms(false);
    }

    // === PUBLIC METHODS ===
    public void SetAbilities(PlayerSetup setup)
    {
        // A setup that is neither role changes nothing.
        if (setup.IsFighter)
        {
            SetAbilities((FighterSetup)setup);
        }
        else if (setup.IsBuilder)
        {
            SetAbilities((BuilderSetup)setup);
        }
    }

    /// <summary>
    /// Platform icons are hidden because fighters have none.
    /// </summary>
    public void SetAbilities(FighterSetup setup)
    {
        // Hide/Show platforms UI
        ShowHidePlatforms(false);

        // Set icon with the player current ability
        SpecialAbilityIcon.Set(setup.SpecialAbility);
    }

    public void SetAbilities(BuilderSetup setup)
    {
        // Hide/Show platforms UI
        ShowHidePlatforms(true);

        // Set icon with the player current ability
        SpecialAbilityIcon.Set(setup.SpecialAbility);

        // Set icons with the player current platforms
        Platform1AbilityIcon.Set(setup.PrimaryPlatform);
        Platform2AbilityIcon.Set(setup.SecondaryPlatform);
        Platform3AbilityIcon.Set(setup.TertiaryPlatform);
    }

    // Shows or Hides platform's UI
    public void ShowHidePlatforms(bool show)
    {
        Divider.SetActive(show);
        Platform1AbilityIcon.gameObject.SetActive(show);
        Platform2AbilityIcon.gameObject.SetActive(show);
        Platform3AbilityIcon.gameObject.SetActive(show);
    }
}
