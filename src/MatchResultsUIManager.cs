/*
 * Fills the match results screen from the static MatchResultsData. Awake prepares half-transparent
 * team colors and wires the back button. Start runs after every Awake, so it can use those colors
 * to show the winner, each team's points and previews of up to two winning players. It then gives
 * the back button the initial focus.
 */
using UnityEngine;
using UnityEngine.UI;

public class MatchResultsUIManager : MonoBehaviour
{
    public MatchResultsManager MatchResultsManager;

    [Space]
    public Text WinnerTeamText;
    public Image WinnerTeamImage;

    [Space]
    public Text Team1PointsText;
    public Image Team1PointsImage;
    public Text Team2PointsText;
    public Image Team2PointsImage;

    [Space]
    public PlayerCharacterPreview PlayerCharacterPreview1;
    public PlayerCharacterPreview PlayerCharacterPreview2;

    [Space]
    public Button BackToMenuButton;

    private Color _team1Color;
    private Color _team2Color;



    // -- Monobehaviour Functions --

    private void Awake()
    {
        // Button Initial Calls
        BackToMenuButton.onClick.AddListener(MatchResultsManager.BackToMenu);

        // Colors
        _team1Color = PlayerData.GetColorFromTeam(0);
        _team1Color.a = 0.5f;

        _team2Color = PlayerData.GetColorFromTeam(1);
        _team2Color.a = 0.5f;
    }

    private void Start()
    {
        // Winner
        WinnerTeamText.text = (MatchResultsData.WinnerTeam == 0) ? "TEAM 1" : "TEAM 2";
        WinnerTeamImage.color = (MatchResultsData.WinnerTeam == 0) ? _team1Color : _team2Color;

        // Points
        Team1PointsText.text = MatchResultsData.Team1Points.ToString();
        Team1PointsImage.color = _team1Color;

        Team2PointsText.text = MatchResultsData.Team2Points.ToString();
        Team2PointsImage.color = _team2Color;

        // Character Previews
        var data1 = MatchResultsData.WinnerPlayerData1;

        // A null entry hides this preview; otherwise the player's stored setup picks the character
        // to show.
        if (data1 == null)
            PlayerCharacterPreview1.HideCharacter();
        else
            SetCharacterPreview(PlayerCharacterPreview1, data1);


        var data2 = MatchResultsData.WinnerPlayerData2;

        if (data2 == null)
            PlayerCharacterPreview2.HideCharacter();
        else
            SetCharacterPreview(PlayerCharacterPreview2, data2);

        // Initial UI Select
        BackToMenuButton.Select();
    }



    // -- Private Functions --

    private void SetCharacterPreview(PlayerCharacterPreview playerCharacterPreview, PlayerData data)
    {
        // The character comes from whichever setup type the player has; a setup that is neither
        // fighter nor builder leaves the preview as it was.
        if (data.Setup.IsFighter)
        {
            playerCharacterPreview.ChangeCharacter(((FighterSetup)data.Setup).Character);
        }
        else if (data.Setup.IsBuilder)
        {
            playerCharacterPreview.ChangeCharacter(((BuilderSetup)data.Setup).Character);
        }
    }
}
