/*
 * Runs the online menu: it returns to the main menu scene when offline, leaves any room on start,
 * and starts quick, private or code-joined matches. Each match path shows the lobby page and sets
 * the lobby mode before the status, so the UI reads the right mode. It then asks
 * OnlineLobbyEventsManager for the room.
 */
using UnityEngine;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine.Events;

public class OnlineMenuManager : MonoBehaviour
{
    /// <summary>
    /// Four players fit the two teams of two that the lobby's readiness check requires.
    /// </summary>
    public int MaxPlayersInRoom = 4;
    public UnityAction onQuickMatchRequested;
    public UnityAction onPrivateMatchRequested;

    public OnlineLobbyEventsManager OnlineLobbyEventsManager;
    public OnlineLobbyManager OnlineLobbyManager;
    public PageManager PageManager;

    /// <summary>
    /// The lambda returns to the main page whenever the local player leaves a room.
    /// </summary>
    private void Awake()
    {
        OnlineLobbyEventsManager.onLocalPlayerLeft += (Player player) => {
            PageManager.SwitchPage("MainPage");
        };
    }

    /// <summary>
    /// Being offline switches scene but does not return early, so the room check and page switch
    /// below still run.
    /// </summary>
    public void Start()
    {
        if(!PhotonNetwork.IsConnected)
        {
            Singleton<ScenesManager>.Instance.SwitchScene(ScenesManager.SceneName.MainMenu);
        }

        if(PhotonNetwork.InRoom)
            OnlineLobbyManager.LeaveMatch();
        PageManager.SwitchPage("MainPage");
    }

    public void QuickMatch()
    {
        PageManager.SwitchPage("LobbyPage");
        OnlineLobbyManager.CurrentLobbyMode = OnlineLobbyManager.LobbyMode.QuickMatch;
        OnlineLobbyManager.CurrentLobbyStatus = OnlineLobbyManager.LobbyStatus.Searching;
        OnlineLobbyEventsManager.JoinRandomRoom(MaxPlayersInRoom);
    }

    public void PrivateMatch()
    {
        PageManager.SwitchPage("LobbyPage");
        OnlineLobbyManager.CurrentLobbyMode = OnlineLobbyManager.LobbyMode.PrivateMatch;
        OnlineLobbyManager.CurrentLobbyStatus = OnlineLobbyManager.LobbyStatus.Searching;
        OnlineLobbyEventsManager.CreatePrivateRoom(MaxPlayersInRoom);
    }

    public void JoinPrivateMatch(string matchName)
    {
        PageManager.SwitchPage("LobbyPage");
        OnlineLobbyManager.CurrentLobbyMode = OnlineLobbyManager.LobbyMode.PrivateMatch;
        OnlineLobbyManager.CurrentLobbyStatus = OnlineLobbyManager.LobbyStatus.Searching;
        OnlineLobbyEventsManager.JoinRoom(matchName);
    }

    public void Back()
    {
        Singleton<ScenesManager>.Instance.SwitchScene(ScenesManager.SceneName.MainMenu);
    }
}
