/*
 * Drives the lobby page from OnlineLobbyManager's events: mode and status texts, the match code,
 * four player name rows, the countdown and two character previews. The ready toggle and back
 * button forward straight to the manager's SetReady and LeaveMatch. Status handling reads the
 * manager's current mode, so the match code shows only for private matches. Team updates map team
 * 0 to rows 0 and 1 and team 1 to rows 2 and 3, and empty slots show as searching.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OnlineLobbyUIManager : MonoBehaviour
{
    public OnlineLobbyManager OnlineLobbyManager;
    public Text LobbyModeText;
    public GameObject MatchCodeContainer;
    public Text MatchCodeText;
    public Text CountdownText;
    public GameObject PlayersContainer;
    public PlayerNameRow[] PlayerRows;
    public Text LobbyStatusText;
    public Toggle ReadyToggle;
    public Button BackButton;

    public PlayerCharacterPreview[] PlayerCharacterPreviews;

    /// <summary>
    /// The toggle is reset without notification so that enabling the page does not send a ready
    /// update. The countdown and player names start hidden until the manager reports a state.
    /// </summary>
    private void OnEnable()
    {
        ReadyToggle.onValueChanged.AddListener(OnlineLobbyManager.SetReady);
        ReadyToggle.SetIsOnWithoutNotify(false);
        BackButton.onClick.AddListener(OnlineLobbyManager.LeaveMatch);

        OnlineLobbyManager.onLobbyModeChanged += SetLobbyMode;
        OnlineLobbyManager.onLobbyStatusChanged += SetLobbyStatus;
        OnlineLobbyManager.onRoomCodeChanged += SetRoomCode;
        OnlineLobbyManager.onTeamsUpdated += UpdateTeams;
        OnlineLobbyManager.onMatchReady += MatchReady;
        OnlineLobbyManager.onMatchNotReady += MatchNotReady;

        ShowHideCountdown(false);
        ShowHidePlayerNames(false);
    }
    /// <summary>
    /// Previews are hidden so that characters do not stay on screen after the page closes; null
    /// slots in the array are skipped.
    /// </summary>
    private void OnDisable()
    {
        ReadyToggle.onValueChanged.RemoveListener(OnlineLobbyManager.SetReady);
        BackButton.onClick.RemoveListener(OnlineLobbyManager.LeaveMatch);

        OnlineLobbyManager.onLobbyModeChanged -= SetLobbyMode;
        OnlineLobbyManager.onLobbyStatusChanged -= SetLobbyStatus;
        OnlineLobbyManager.onRoomCodeChanged -= SetRoomCode;
        OnlineLobbyManager.onTeamsUpdated -= UpdateTeams;
        OnlineLobbyManager.onMatchReady -= MatchReady;
        OnlineLobbyManager.onMatchNotReady -= MatchNotReady;

        for(int i = 0; i < PlayerCharacterPreviews.Length; i++)
        {
            if(PlayerCharacterPreviews[i] != null)
                PlayerCharacterPreviews[i].HideCharacter();
        }
    }

    public void ShowHideMatchCode(bool show)
    {
        MatchCodeContainer.SetActive(show);
    }

    public void ShowHidePlayerNames(bool show)
    {
        PlayersContainer.SetActive(show);
    }

    public void ShowHideCountdown(bool show)
    {
        CountdownText.gameObject.SetActive(show);
    }

    /// <summary>
    /// Activates only the text object; the surrounding container keeps the visibility that
    /// SetLobbyMode or SetLobbyStatus last gave it.
    /// </summary>
    public void SetRoomCode(string matchCode)
    {
        MatchCodeText.gameObject.SetActive(true);
        MatchCodeText.text = "MATCH CODE: " + matchCode;
    }

    /// <summary>
    /// For example, 5 is shown as 5' and the countdown becomes visible.
    /// </summary>
    public void SetCountdown(int seconds)
    {
        CountdownText.gameObject.SetActive(true);
        CountdownText.text = seconds.ToString() + "'";
    }

    public void SetLobbyMode(OnlineLobbyManager.LobbyMode mode)
    {
        if (mode == OnlineLobbyManager.LobbyMode.QuickMatch)
        {
            LobbyModeText.text = "Quick Match";
            ShowHideMatchCode(false);
        }
        else if (mode == OnlineLobbyManager.LobbyMode.PrivateMatch)
        {
            LobbyModeText.text = "Private Match";
            ShowHideMatchCode(true);
        }
    }

    /// <summary>
    /// Searching hides the names and the code. Waiting and Ready show the names, and show the code
    /// only in private mode, so the manager's mode must be set before its status.
    /// </summary>
    public void SetLobbyStatus(OnlineLobbyManager.LobbyStatus status)
    {
        if (status == OnlineLobbyManager.LobbyStatus.Searching)
        {
            LobbyStatusText.text = "Looking for a match...";
            ShowHidePlayerNames(false);
            ShowHideMatchCode(false);
        }
        else if (status == OnlineLobbyManager.LobbyStatus.Waiting)
        {
            LobbyStatusText.text = "Waiting for players...";
            ShowHidePlayerNames(true);
            ShowHideMatchCode(OnlineLobbyManager.CurrentLobbyMode == OnlineLobbyManager.LobbyMode.PrivateMatch);
        }
        else if (status == OnlineLobbyManager.LobbyStatus.Ready)
        {
            LobbyStatusText.text = "Match is starting";
            ShowHidePlayerNames(true);
            ShowHideMatchCode(OnlineLobbyManager.CurrentLobbyMode == OnlineLobbyManager.LobbyMode.PrivateMatch);
        }
    }

    /// <summary>
    /// Each row is filled only when its team and slot exist. For example, teams of sizes 2 and 1
    /// fill rows 0 to 2 and set row 3 to searching.
    /// </summary>
    private void UpdateTeams(List<List<PlayerData>> teams)
    {
        if (teams != null && teams.Count > 0 && teams[0].Count > 0)
        {
            PlayerRows[0].SetPlayerData(teams[0][0].TeamColor, false, teams[0][0].Name);
        }
        else
        {
            PlayerRows[0].SetSearching();
        }

        if (teams != null && teams.Count > 0 && teams[0].Count > 1)
        {
            PlayerRows[1].SetPlayerData(teams[0][1].TeamColor, false, teams[0][1].Name);
        }
        else
        {
            PlayerRows[1].SetSearching();
        }

        if (teams != null && teams.Count > 1 && teams[1].Count > 0)
        {
            PlayerRows[2].SetPlayerData(teams[1][0].TeamColor, false, teams[1][0].Name);
        }
        else
        {
            PlayerRows[2].SetSearching();
        }

        if (teams != null && teams.Count > 1 && teams[1].Count > 1)
        {
            PlayerRows[3].SetPlayerData(teams[1][1].TeamColor, false, teams[1][1].Name);
        }
        else
        {
            PlayerRows[3].SetSearching();
        }

        PlayerData localPlayerData = OnlineLobbyManager.LocalPlayerData;
        // Before the local player joins, LocalPlayerData is null and there is no team to preview.
        if (teams == null || localPlayerData == null || localPlayerData.Team >= teams.Count)
            return;
        // Preview slot 0 is for the local player and slot 1 for the teammate. With one member,
        // only slot 0 is set and slot 1 is hidden. With two, the entry equal to LocalPlayerData
        // goes to slot 0 and the other to slot 1; other team sizes leave the previews unchanged.
        List<PlayerData> localPlayerTeam = teams[localPlayerData.Team];

        if(localPlayerTeam.Count == 1)
        {
            SetCharacterPreview(0, localPlayerTeam[0]);
            ResetCharacterPreview(1);
        }
        else if(localPlayerTeam.Count == 2)
        {
            if(localPlayerTeam[0] == localPlayerData)
                SetCharacterPreview(0, localPlayerTeam[0]);
            else
                SetCharacterPreview(1, localPlayerTeam[0]);

            if(localPlayerTeam[1] == localPlayerData)
                SetCharacterPreview(0, localPlayerTeam[1]);
            else
                SetCharacterPreview(1, localPlayerTeam[1]);
        }
    }

    /// <summary>
    /// Raised when the manager's readiness changes from false to true; shows the starting status
    /// and the countdown.
    /// </summary>
    private void MatchReady()
    {
        SetLobbyStatus(OnlineLobbyManager.LobbyStatus.Ready);
        ShowHideCountdown(true);
    }

    private void MatchNotReady()
    {
        SetLobbyStatus(OnlineLobbyManager.LobbyStatus.Waiting);
        ShowHideCountdown(false);
    }

    /// <summary>
    /// Uses IsFighter or IsBuilder to pick the concrete setup type and read its Character. A setup
    /// that is neither leaves the preview unchanged.
    /// </summary>
    private void SetCharacterPreview(int playerIndex, PlayerData data)
    {
        if(data.Setup.IsFighter)
            PlayerCharacterPreviews[playerIndex].ChangeCharacter((((FighterSetup)data.Setup).Character));
        else if(data.Setup.IsBuilder)
            PlayerCharacterPreviews[playerIndex].ChangeCharacter((((BuilderSetup)data.Setup).Character));
    }

    private void ResetCharacterPreview(int playerIndex)
    {
        PlayerCharacterPreviews[playerIndex].HideCharacter();
    }
}
