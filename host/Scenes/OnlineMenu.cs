using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// The online menu: its managers, the main page, the join page with the keypad (Key0..Key9,
    /// DeleteButton; the code shows in MatchNameText), the lobby page and the shared dialog. In the
    /// lobby, row N shows its player in RowNName, the local player's choices show in Local...
    /// Texts, the countdown runs on CountdownText, and the local team shows in Preview1 (the local
    /// player) and Preview2 (the teammate).
    /// </summary>
    public static void OnlineMenu()
    {
        UI.Add<EventSystem>("EventSystem");
        OnlineLobbyEventsManager events = UI.Add<OnlineLobbyEventsManager>("OnlineLobbyEventsManager");
        OnlineMenuManager manager = UI.Add<OnlineMenuManager>("OnlineMenuManager");
        GameObject canvas = UI.Object("Canvas");

        GameObject pages = UI.Object("PageManager", canvas);
        Page main = MenuPage("MainPage", pages, "Online", "QuickMatchButton", "PrivateMatchButton", "JoinMatchButton", "BackButton");
        Page join = MenuPage("JoinMatchPage", pages, "Join Match", "JoinMatchJoinButton", "JoinMatchBackButton");
        Keypad("MatchName", join.gameObject, "Key", 10);

        Page lobbyPage = UI.Page("LobbyPage", pages);
        GameObject lobby = lobbyPage.gameObject;
        UI.Text("LobbyModeText", lobby);
        UI.Text("MatchCodeText", UI.Object("MatchCodeContainer", lobby));
        UI.Text("LobbyStatusText", lobby);
        RoomSyncedCountdown countdown = UI.Add<RoomSyncedCountdown>("CountdownText", lobby);
        countdown.TextToUpdate = countdown.gameObject.AddComponent<Text>();
        GameObject players = UI.Object("PlayersContainer", lobby);
        var rows = new PlayerNameRow[4];
        for (int i = 0; i < rows.Length; i++)
        {
            rows[i] = UI.Add<PlayerNameRow>("PlayerNameRow" + (i + 1), players);
            UI.Image("PlayerColorImage", rows[i].gameObject);
            UI.Image("HostImage", rows[i].gameObject);
            rows[i].PlayerNameText = UI.Text("Row" + (i + 1) + "Name", rows[i].gameObject);
            UI.Fill(rows[i], rows[i].gameObject);
        }
        lobbyPage.FirstSelected = PlayerSettings(UI.Object("PlayerSettingsManager", lobby), "Local").RoleSelector;
        UI.Add<Toggle>("ReadyToggle", lobby);
        UI.Button("BackButton", lobby);

        OnlineLobbyManager lobbyManager = UI.Fill(UI.Add<OnlineLobbyManager>("OnlineLobbyManager", lobby), lobby);
        lobbyManager.OnlineLobbyEventsManager = events;
        lobbyManager.Countdown = countdown;
        lobbyManager.PageManager = pages.AddComponent<PageManager>();
        lobbyManager.PageManager.Pages = new[] { main, join, lobbyPage };
        OnlineLobbyUIManager lobbyUI = UI.Fill(UI.Add<OnlineLobbyUIManager>("OnlineLobbyUIManager", lobby), lobby);
        lobbyUI.OnlineLobbyManager = lobbyManager;
        lobbyUI.PlayerRows = rows;
        lobbyUI.PlayerCharacterPreviews = new[] { CharacterPreview(1), CharacterPreview(2) };

        manager.OnlineLobbyEventsManager = events;
        manager.OnlineLobbyManager = lobbyManager;
        manager.PageManager = lobbyManager.PageManager;
        OnlineMenuUIManager menuUI = UI.Add<OnlineMenuUIManager>("OnlineMenuUIManager", canvas);
        menuUI.BackButton = UI.Find(main.transform, "BackButton").GetComponent<Button>();
        menuUI.GenericDialog = GenericDialog(canvas);
        menuUI.OnlineMenuManager = manager;
        UI.Fill(menuUI, canvas);
        Prefabs.MenuAudio(canvas);
    }

    /// <summary>
    /// The input field NAMEInput showing its text in NAMEText, and its NumericKeypad with the
    /// digit buttons keyPrefix0, keyPrefix1... (as many as given) and the DeleteButton.
    /// </summary>
    private static void Keypad(string name, GameObject parent, string keyPrefix, int keys)
    {
        InputField field = UI.Add<InputField>(name + "Input", parent);
        field.textComponent = UI.Text(name + "Text", field.gameObject);
        NumericKeypad keypad = UI.Add<NumericKeypad>("NumericKeypad", field.gameObject);
        keypad.TargetInputField = field;
        keypad.NumberButtons = new Button[keys];
        for (int i = 0; i < keys; i++)
        {
            keypad.NumberButtons[i] = UI.Button(keyPrefix + i, keypad.gameObject);
        }
        keypad.DeleteButton = UI.Button("DeleteButton", keypad.gameObject);
    }
}
