/*
 * Switches the match HUD between loading, countdown, fight and ending layouts in response to the
 * game manager's phase callbacks. Once the game has loaded, it binds the per-player ability,
 * platform and fuel widgets. It also shows or hides the pause menu on pause and resume, and
 * refreshes the team scores whenever points change.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class VersusGameUIManager : MonoBehaviour
{
    /// <summary>
    /// GameManager's own Awake must run before this Awake, since its PointsManager is assigned only
    /// there.
    /// </summary>
    public VersusGameManager GameManager;

    [Header("Game Countdown UI")]
    public GameObject GameCountdownUI;

    [Header("Fight UI")]
    public GameObject PlayersUI;
    public FighterSpecialAbilityUIManager Fighter1SpecialAbilityUI;
    public FighterSpecialAbilityUIManager Fighter2SpecialAbilityUI;
    public BuilderSpecialAbilityUIManager Builder1SpecialAbilityUI;
    public BuilderPlatformControlUIManager[] Builder1PlatformControlUIs;
    public BuilderFuelUiManager Builder1FuelUI;
    public BuilderSpecialAbilityUIManager Builder2SpecialAbilityUI;
    public BuilderPlatformControlUIManager[] Builder2PlatformControlUIs;
    public BuilderFuelUiManager Builder2FuelUI;

    [Space]
    public GameObject PointsUI;
    public Text Team1PointsText;
    public Text Team2PointsText;

    [Space]
    public GameObject MatchTimeUI;
    
    [Header("Game Countdown UI")]
    public GameObject GameEndingUI;

    [Header("Pause Menu UI")]
    public GameObject PauseMenuContainer;
    public Button PauseResumeButton;
    public Button PauseQuitButton;

    protected virtual void Awake()
    {
        // The load-finished callback shows the countdown, the countdown-finished callback shows
        // the fight HUD, and the fight-finished callback shows the ending.
        GameManager.onGameLoadFinished += SwitchToCountdownUI;
        GameManager.onGameCountdownFinished += SwitchToFightUI;
        GameManager.onGameFightFinished += SwitchToGameEndingUI;

        GameManager.onGamePause += delegate { ShowHidePauseMenu(true); };
        GameManager.onGameResume += delegate { ShowHidePauseMenu(false); };

        // Added after SwitchToCountdownUI on the same callback, so the widgets are bound before
        // the fight HUD first appears.
        GameManager.onGameLoadFinished += UpdatePlayersUI;
        GameManager.PointsManager.onPointsChanged += UpdatePointsUI;

        PauseResumeButton.onClick.AddListener(GameManager.ResumeGame);
        // Quit is abstract on the game manager, so the concrete subclass decides what quitting
        // does.
        PauseQuitButton.onClick.AddListener(GameManager.Quit);

        // Every layout starts hidden until the first phase callback arrives.
        SwitchToLoadingUI();
    }

    protected virtual void SwitchToLoadingUI()
    {
        ShowHideGameCountdownUI(false);
        ShowHideFightUI(false);
        ShowHideGameEndingUI(false);
    }

    protected virtual void SwitchToCountdownUI()
    {
        ShowHideGameCountdownUI(true);
        ShowHideFightUI(false);
        ShowHideGameEndingUI(false);
    }

    protected virtual void SwitchToFightUI()
    {
        ShowHideGameCountdownUI(false);
        ShowHideFightUI(true);
        ShowHideGameEndingUI(false);
    }

    protected virtual void SwitchToGameEndingUI()
    {
        ShowHideGameCountdownUI(false);
        ShowHideFightUI(false);
        ShowHideGameEndingUI(true);
    }

    protected virtual void ShowHideGameCountdownUI(bool show)
    {
        GameCountdownUI.SetActive(show);
    }

    protected void ShowHideFightUI(bool show)
    {
        PlayersUI.SetActive(show);
        PointsUI.SetActive(show);

        // The match timer appears only when the game manager has a time limit enabled; otherwise
        // it stays hidden even in the fight layout.
        if(GameManager.MatchTimeLimitEnabled)
        {
            MatchTimeUI.SetActive(show);
        }
        else
        {
            MatchTimeUI.SetActive(false);
        }
    }

    protected void ShowHideGameEndingUI(bool show)
    {
        GameEndingUI.SetActive(show);
    }

    protected void ShowHidePauseMenu(bool show)
    {
        PauseMenuContainer.SetActive(show);

        if (show)
        {
            // Selecting the resume button gives keyboard or gamepad navigation a starting point in
            // the menu.
            PauseResumeButton.Select();
        }
    }

    protected void UpdatePlayersUI()
    {
        // Each slot is bound only if that player exists. Unbound widgets keep no player, so their
        // Update does nothing.
        if (GameManager.PlayerManager.Fighter1 != null)
        {
            var fighter1 = GameManager.PlayerManager.Fighter1.GetComponent<PlayerStateMachine>();
            Fighter1SpecialAbilityUI.Setup(fighter1);
        }

        if (GameManager.PlayerManager.Fighter2 != null)
        {
            var fighter2 = GameManager.PlayerManager.Fighter2.GetComponent<PlayerStateMachine>();
            Fighter2SpecialAbilityUI.Setup(fighter2);
        }

        if (GameManager.PlayerManager.Builder1 != null)
        {
            var builder1 = GameManager.PlayerManager.Builder1.GetComponent<BuilderManager>();
            Builder1SpecialAbilityUI.Setup(builder1);
            Builder1FuelUI.Setup(builder1);
            
            // Every platform widget in the array gets the same builder, and each reads its own
            // PlatformIndex.
            for (int i = 0; i < Builder1PlatformControlUIs.Length; i++)
            {
                Builder1PlatformControlUIs[i].Setup(builder1);
            }
        }

        if (GameManager.PlayerManager.Builder2 != null)
        {
            var builder2 = GameManager.PlayerManager.Builder2.GetComponent<BuilderManager>();
            Builder2SpecialAbilityUI.Setup(builder2);
            Builder2FuelUI.Setup(builder2);

            for (int i = 0; i < Builder2PlatformControlUIs.Length; i++)
            {
                Builder2PlatformControlUIs[i].Setup(builder2);
            }
        }
    }

    protected void UpdatePointsUI()
    {
        // Both texts are rewritten on any points change, whichever team scored.
        Team1PointsText.text = GameManager.PointsManager.Team1Points.ToString();
        Team2PointsText.text = GameManager.PointsManager.Team2Points.ToString();
    }
}
