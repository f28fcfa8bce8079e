/*
 * Binds the main menu's buttons to MainMenuManager and to page switching, and keeps a dialog in
 * step with the online connection attempt. Awake wires every listener and Start then opens the
 * main page, so other pages appear only through the buttons or the connection events.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuUIManager : MonoBehaviour
{
    [Header("Main page")]
    public Button VersusOfflineButton;
    public Button VersusOnlineButton;
    public Button HelpButton;
    public Button CreditsButton;
    public Button QuitButton;

    [Header("Settings page")]
    public Button SettingsBackButton;

    [Header("Help page")]
    public Button HelpBackButton;

    [Header("Credits page")]
    public Button CreditsBackButton;

    public MainMenuManager MainMenuManager;
    public PageManager PageManager;
    public Dialog GenericDialog;
    
    // -- Monobehaviour Functions --

    private void Awake()
    {
        VersusOfflineButton.onClick.AddListener(MainMenuManager.OpenVersusOffline);
        VersusOnlineButton.onClick.AddListener(MainMenuManager.GoOnline);
        HelpButton.onClick.AddListener(OpenHelpPage);
        CreditsButton.onClick.AddListener(OpenCreditsPage);
        QuitButton.onClick.AddListener(MainMenuManager.Quit);

        SettingsBackButton.onClick.AddListener(OpenMainPage);
        HelpBackButton.onClick.AddListener(OpenMainPage);
        CreditsBackButton.onClick.AddListener(OpenMainPage);

        // The dialog stays open until onConnectionEstablished hides it or onConnectionLost
        // replaces its text.
        MainMenuManager.onConnectionRequested += () =>
        {
            GenericDialog.Show("Connecting to online service", "Loading...");
        };

        MainMenuManager.onConnectionEstablished += () =>
        {
            GenericDialog.Hide();
            // This runs before MainMenuManager switches to the online menu scene, since that event
            // is invoked first.
            PageManager.SwitchPage("OnlinePage"); 
        };

        // On failure the menu returns to the main page and the dialog shows the cause, which is
        // the DisconnectCause name passed on by OnlineConnectionManager.
        MainMenuManager.onConnectionLost += (string cause) =>
        {
            GenericDialog.Show("Connecting to online service",  $"Connection failed. Cause: {cause}");
            PageManager.SwitchPage("MainPage");
        };
    }

    private void Start()
    {
        OpenMainPage();
    }



    // -- Private Functions --

    private void OpenMainPage()
    {
        PageManager.SwitchPage("MainPage");
    }

    private void OpenSettingsPage()
    {
        PageManager.SwitchPage("SettingsPage");
    }

    private void OpenHelpPage()
    {
        PageManager.SwitchPage("HelpPage");
    }

    private void OpenCreditsPage()
    {
        PageManager.SwitchPage("CreditsPage");
    }
}
