/*
 * Relays connection requests and results between the main menu UI and OnlineConnectionManager, and
 * switches scenes for menu choices. Awake subscribes to the connection events, so it has to run
 * before Connect is called. A successful connection is reported to listeners first and then opens
 * the online menu scene.
 */
using System;
using UnityEngine;
using Photon.Pun;

public class MainMenuManager : MonoBehaviour
{
    public OnlineConnectionManager OnlineConnectionManager;
    public event Action onConnectionRequested;
    public event Action onConnectionEstablished;
    public event Action<string> onConnectionLost;

    // -- Monobehaviour Functions --

    private void Awake()
    {
        OnlineConnectionManager.onConnect += Connected;
        OnlineConnectionManager.onDisconnect += Disconnected;
    }



    // -- Public Functions --

    public void OpenVersusOffline()
    {
        Singleton<ScenesManager>.Instance.SwitchScene(ScenesManager.SceneName.VersusOfflineLobby);
    }

    public void GoOnline()
    {
        // Raised before Connect because Connect reports success at once when already connected; in
        // the other order the UI would hide its dialog before showing it.
        onConnectionRequested?.Invoke();
        OnlineConnectionManager.Connect();
    }

    public void OpenOnlineMenu()
    {
        Singleton<ScenesManager>.Instance.SwitchScene(ScenesManager.SceneName.OnlineMenu);
    }

    public void Quit()
    {
        Singleton<ScenesManager>.Instance.QuitGame();
    }

    
    
    // -- Private Functions --

    private void Connected()
    {
        onConnectionEstablished?.Invoke();
        OpenOnlineMenu();
    }

    private void Disconnected(string cause)
    {
        onConnectionLost?.Invoke(cause);
    }
}
