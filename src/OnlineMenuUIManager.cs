/*
 * Wires the online menu's buttons to OnlineMenuManager actions and page switches, and reports a
 * failed join through a dialog. All wiring happens in Awake, so OnlineMenuManager and its
 * PageManager and lobby events manager must be assigned before this object wakes.
 */
using UnityEngine;
using UnityEngine.UI;

public class OnlineMenuUIManager : MonoBehaviour
{
    public OnlineMenuManager OnlineMenuManager;
    public OnlineLobbyUIManager OnlineLobbyUIManager;
    public PageManager PageManager;
    public Dialog GenericDialog;

    [Header("Main page")]
    public Button QuickMatchButton;
    public Button PrivateMatchButton;
    public Button JoinMatchButton;
    public Button BackButton;

    [Header("Join Match page")]
    public Button JoinMatchJoinButton;
    public InputField MatchNameInput;
    public Button JoinMatchBackButton;

    void Awake()
    {
        QuickMatchButton.onClick.AddListener(OnlineMenuManager.QuickMatch);
        PrivateMatchButton.onClick.AddListener(OnlineMenuManager.PrivateMatch);
        // Join-page navigation goes through OnlineMenuManager's PageManager, while the failure
        // dialog below uses this component's own PageManager field.
        JoinMatchButton.onClick.AddListener(() => OnlineMenuManager.PageManager.SwitchPage("JoinMatchPage"));
        BackButton.onClick.AddListener(OnlineMenuManager.Back);

        JoinMatchJoinButton.onClick.AddListener(JoinPrivateMatch);
        JoinMatchBackButton.onClick.AddListener(() => OnlineMenuManager.PageManager.SwitchPage("MainPage"));

        OnlineMenuManager.OnlineLobbyEventsManager.onLocalPlayerJoinFail += LocalPlayerJoinFail;
    }

    private void JoinPrivateMatch()
    {
        string matchName = MatchNameInput.text;
        // An empty field is ignored, so pressing Join with no name does nothing. Text made only of
        // spaces still passes the check.
        if(!matchName.Equals(string.Empty))
        {
            OnlineMenuManager.JoinPrivateMatch(matchName);
        }
    }

    private void LocalPlayerJoinFail(string code, string message)
    {
        // Closing the dialog returns the user to the main page.
        GenericDialog.Show("Joining match", $"Failed to joining match\nError code: {code}\nMessage: {message}", () => PageManager.SwitchPage("MainPage"));
    }
}
