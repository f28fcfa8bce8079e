/*
 * Adds a quitting panel to the online match UI. The panel is shown when the game manager raises
 * onQuitting, which also hides the countdown, fight and ending panels. Each regular phase switch
 * hides the panel again.
 */
using UnityEngine;

public class VersusOnlineGameUIManager : VersusGameUIManager
{
    public GameObject QuittingUI;

    protected override void Awake()
    {
        base.Awake();

        // GameManager must be a VersusOnlineGameManager here, or the subscription fails.
        VersusOnlineGameManager gameManager = GameManager as VersusOnlineGameManager;
        gameManager.onQuitting += SwitchToQuittingUI;
    }

    protected override void SwitchToLoadingUI()
    {
        base.SwitchToLoadingUI();

        ShowHideQuittingUI(false);
    }

    protected override void SwitchToCountdownUI()
    {
        base.SwitchToCountdownUI();

        ShowHideQuittingUI(false);
    }

    protected override void SwitchToFightUI()
    {
        base.SwitchToFightUI();

        ShowHideQuittingUI(false);
    }

    protected override void SwitchToGameEndingUI()
    {
        base.SwitchToGameEndingUI();

        ShowHideQuittingUI(false);
    }

    /// <summary>
    /// The loading panel is not hidden here, only the countdown, fight and ending panels.
    /// </summary>
    private void SwitchToQuittingUI()
    {
        ShowHideGameCountdownUI(false);
        ShowHideFightUI(false);
        ShowHideGameEndingUI(false);

        ShowHideQuittingUI(true);
    }

    protected void ShowHideQuittingUI(bool show)
    {
        QuittingUI.SetActive(show);
    }
}
