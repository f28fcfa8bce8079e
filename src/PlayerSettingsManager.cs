using System;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Lets a player choose their setup with arrow selectors: role, character, class and special
/// ability, plus the three platforms, shown only for builders. Each choice builds a new setup and
/// raises onValueChanged; a role change starts from that role's default setup.
/// </summary>
public class PlayerSettingsManager : MonoBehaviour
{
    public ArrowSelector RoleSelector;
    public ArrowSelector CharacterSelector;
    public ArrowSelector ClassSelector;
    public ArrowSelector SpecialAbilitySelector;

    [Header("Builder")]
    public ArrowSelector PrimaryPlatformSelector;
    public ArrowSelector SecondaryPlatformSelector;
    public ArrowSelector TertiaryPlatformSelector;

    public UnityAction<PlayerSetup> onValueChanged;

    private PlayerSetup _playerSetup = new FighterSetup();

    /// <summary>
    /// Setting shows the setup on the selectors without raising onValueChanged.
    /// </summary>
    public PlayerSetup PlayerSetup
    {
        get
        {
            return _playerSetup;
        }

        set
        {
            _playerSetup = value;
            ShowSetup(_playerSetup);
        }
    }



    // -- Monobehaviour Functions --

    private void Awake()
    {
        RoleSelector.onValueChanged.AddListener(OnSelectorChanged);
        CharacterSelector.onValueChanged.AddListener(OnSelectorChanged);
        ClassSelector.onValueChanged.AddListener(OnSelectorChanged);
        SpecialAbilitySelector.onValueChanged.AddListener(OnSelectorChanged);
        PrimaryPlatformSelector.onValueChanged.AddListener(OnSelectorChanged);
        SecondaryPlatformSelector.onValueChanged.AddListener(OnSelectorChanged);
        TertiaryPlatformSelector.onValueChanged.AddListener(OnSelectorChanged);

        ShowSetup(_playerSetup);
    }



    // -- Private Functions --

    private void OnSelectorChanged(int value)
    {
        PlayerSetup.PlayerRole role = ReadValue<PlayerSetup.PlayerRole>(RoleSelector);

        if (role != _playerSetup.Role)
        {
            // The other selectors still hold the old role's options, so the new role starts from
            // its defaults.
            _playerSetup = role == PlayerSetup.PlayerRole.Fighter ? new FighterSetup() : new BuilderSetup();
        }
        else
        {
            _playerSetup = ReadSetup(role);
        }

        ShowSetup(_playerSetup);
        onValueChanged?.Invoke(_playerSetup);
    }

    private PlayerSetup ReadSetup(PlayerSetup.PlayerRole role)
    {
        if (role == PlayerSetup.PlayerRole.Fighter)
        {
            return new FighterSetup()
            {
                Character = ReadValue<FighterSetup.PlayerCharacter>(CharacterSelector),
                Class = ReadValue<FighterSetup.PlayerClass>(ClassSelector),
                SpecialAbility = ReadValue<SpecialAbilities.SpecialAbility>(SpecialAbilitySelector)
            };
        }

        return new BuilderSetup()
        {
            Character = ReadValue<BuilderSetup.PlayerCharacter>(CharacterSelector),
            Class = ReadValue<BuilderSetup.PlayerClass>(ClassSelector),
            SpecialAbility = ReadValue<BuilderSpecialAbilities.SpecialAbility>(SpecialAbilitySelector),
            PrimaryPlatform = ReadValue<PlatformData.PlatformType>(PrimaryPlatformSelector),
            SecondaryPlatform = ReadValue<PlatformData.PlatformType>(SecondaryPlatformSelector),
            TertiaryPlatform = ReadValue<PlatformData.PlatformType>(TertiaryPlatformSelector)
        };
    }

    private void ShowSetup(PlayerSetup setup)
    {
        ShowValue(RoleSelector, setup.Role);

        if (setup.IsFighter)
        {
            FighterSetup fighterSetup = (FighterSetup)setup;

            ShowValue(CharacterSelector, fighterSetup.Character);
            ShowValue(ClassSelector, fighterSetup.Class);
            ShowValue(SpecialAbilitySelector, fighterSetup.SpecialAbility);
        }
        else
        {
            BuilderSetup builderSetup = (BuilderSetup)setup;

            ShowValue(CharacterSelector, builderSetup.Character);
            ShowValue(ClassSelector, builderSetup.Class);
            ShowValue(SpecialAbilitySelector, builderSetup.SpecialAbility);
            ShowValue(PrimaryPlatformSelector, builderSetup.PrimaryPlatform);
            ShowValue(SecondaryPlatformSelector, builderSetup.SecondaryPlatform);
            ShowValue(TertiaryPlatformSelector, builderSetup.TertiaryPlatform);
        }

        // Fighters have no platforms.
        PrimaryPlatformSelector.gameObject.SetActive(setup.IsBuilder);
        SecondaryPlatformSelector.gameObject.SetActive(setup.IsBuilder);
        TertiaryPlatformSelector.gameObject.SetActive(setup.IsBuilder);
    }

    /// <summary>
    /// The selector's options are the enum's names, so its index is the value's position in the
    /// enum.
    /// </summary>
    private static void ShowValue<T>(ArrowSelector selector, T value) where T : Enum
    {
        selector.Options = Enum.GetNames(typeof(T));
        selector.SetValueWithoutNotify(Array.IndexOf(Enum.GetValues(typeof(T)), value));
    }

    private static T ReadValue<T>(ArrowSelector selector) where T : Enum
    {
        return (T)Enum.GetValues(typeof(T)).GetValue(selector.Value);
    }
}
