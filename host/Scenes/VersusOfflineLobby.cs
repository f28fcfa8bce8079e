using UnityEngine;
using UnityEngine.Events;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// The offline lobby's RequireWellFormedTeams (off with --any-teams).
    /// </summary>
    public static bool RequireWellFormedTeams = true;

    private static readonly string[] _lobbyChoices = { "Role", "Character", "Class", "SpecialAbility", "PrimaryPlatform", "SecondaryPlatform", "TertiaryPlatform" };

    /// <summary>
    /// The offline lobby: its manager, the joining object (PlayerInputManager with the UI player
    /// prefab, at most four), and the UI manager with four slots and four character previews. In
    /// slot N what a player uses sits under "PlayerN" (Player2/ReadyToggle,
    /// Player2/CharacterSelector), and its Texts are named PlayerN... (Player2Character).
    /// </summary>
    public static void VersusOfflineLobby()
    {
        GameObject joining = UI.Object("LobbyPlayerInputManager", null, typeof(VersusOfflineLobbyPlayerInputManager));
        PlayerInputManager inputManager = joining.GetComponent<PlayerInputManager>();
        inputManager.playerPrefab = Prefabs.LobbyUIPlayer;
        inputManager.SetMaximumPlayerCount(4);
        VersusOfflineLobbyManager manager = UI.Fill(UI.Add<VersusOfflineLobbyManager>("LobbyManager"), joining);
        manager.RequireWellFormedTeams = RequireWellFormedTeams;

        GameObject canvas = UI.Object("Canvas");
        VersusOfflineLobbyUIManager uiManager = UI.Add<VersusOfflineLobbyUIManager>("VersusOfflineLobbyUIManager", canvas);
        uiManager.LobbyManager = manager;
        uiManager.PlayersUI = new PlayerInLobbyUI[4];
        uiManager.PlayersCharacterPreviews = new PlayerCharacterPreview[4];
        for (int i = 0; i < 4; i++)
        {
            uiManager.PlayersUI[i] = LobbySlot(i + 1, canvas);
            uiManager.PlayersCharacterPreviews[i] = CharacterPreview(i + 1);
        }
        Prefabs.MenuAudio(canvas);
    }

    /// <summary>
    /// Slot N: its empty view, and its connected view "PlayerN" holding the settings, the colour,
    /// the abilities, the ready toggle and the play button.
    /// </summary>
    private static PlayerInLobbyUI LobbySlot(int number, GameObject canvas)
    {
        string player = "Player" + number;
        // Made before its slot so that its abilities viewer starts (hiding the platform icons)
        // before the slot's Start hides it, rather than after a builder has joined.
        GameObject connected = UI.Object(player);
        UI.Image("ColorImage", connected);
        PlayerSettingsManager settings = PlayerSettings(connected, player);
        UI.Add<Toggle>("ReadyToggle", connected).transform.localPosition = new Vector3(0f, -_lobbyChoices.Length, 0f);
        UI.Button("PlayButton", connected).transform.localPosition = new Vector3(0f, -_lobbyChoices.Length - 1, 0f);

        GameObject slot = UI.Object("Slot" + number, canvas);
        slot.transform.localPosition = new Vector3(number * 10f, 0f, 0f);
        UI.Text(player + "Join", UI.Object("NotConnectedPlayerContainer", slot), "Press a button to join");
        connected.transform.SetParent(slot.transform, false);
        PlayerInLobbyUI slotUI = slot.AddComponent<PlayerInLobbyUI>();
        slotUI.ConnectedPlayerContainer = connected;
        slotUI.PlayerSettingsManager = settings;
        return UI.Fill(slotUI, slot);
    }

    /// <summary>
    /// A PlayerSettingsManager on parent with its seven ArrowSelectors, and an AbilitiesViewer
    /// under it; their value Texts are named textPrefix + choice (Player2Character).
    /// </summary>
    private static PlayerSettingsManager PlayerSettings(GameObject parent, string textPrefix)
    {
        PlayerSettingsManager settings = parent.AddComponent<PlayerSettingsManager>();
        for (int i = 0; i < _lobbyChoices.Length; i++)
        {
            ArrowSelector selector = UI.Add<ArrowSelector>(_lobbyChoices[i] + "Selector", parent);
            selector.transform.localPosition = new Vector3(0f, -i, 0f);
            selector.navigation = new Navigation { mode = Navigation.Mode.Vertical };
            selector.onValueChanged = new UnityEvent<int>();
            foreach (string arrow in new[] { "ButtonPrev", "ButtonNext" })
            {
                UI.Button(arrow, selector.gameObject).navigation = new Navigation { mode = Navigation.Mode.None };
            }
            selector.ValueText = UI.Text(textPrefix + _lobbyChoices[i], selector.gameObject);
            UI.Fill(selector, selector.gameObject);
        }
        UI.Fill(settings, parent);

        AbilitiesViewer abilities = UI.Add<AbilitiesViewer>("AbilitiesViewer", parent);
        UI.Object("Divider", abilities.gameObject);
        foreach (string ability in new[] { "SpecialAbility", "Platform1Ability", "Platform2Ability", "Platform3Ability" })
        {
            AbilityIcon icon = UI.Add<AbilityIcon>(ability + "Icon", abilities.gameObject);
            icon.FighterSpecialAbilitiesInventory = Inventories.FighterAbilities;
            icon.BuilderSpecialAbilitiesInventory = Inventories.BuilderAbilities;
            icon.PlatformsInventory = Inventories.Platforms;
            icon.AbilityImage = UI.Image("AbilityImage", icon.gameObject);
            icon.AbilityText = UI.Text(textPrefix + ability.Replace("SpecialAbility", "Ability") + "Icon", icon.gameObject);
        }
        UI.Fill(abilities, abilities.gameObject);
        return settings;
    }

    /// <summary>
    /// "PreviewN" with one object per character, each showing its name in a Text "PreviewN".
    /// </summary>
    private static PlayerCharacterPreview CharacterPreview(int number)
    {
        PlayerCharacterPreview preview = UI.Add<PlayerCharacterPreview>("Preview" + number);
        string[] objects = { "FighterMattias", "FighterAtos", "FighterLuna", "FighterAetnea", "BuilderMagicBud" };
        string[] characters = { "Mattias", "Atos", "Luna", "Aetna", "MagicBud" };
        for (int i = 0; i < objects.Length; i++)
        {
            UI.Text("Preview" + number, UI.Object(objects[i], preview.gameObject), characters[i]);
        }
        return UI.Fill(preview, preview.gameObject);
    }
}
