using UnityEngine;
using UnityEngine.EventSystems;

public static partial class Scenes
{
    /// <summary>
    /// The results: the winner team and both teams' points with their panels, the winners' two
    /// character previews ("Preview1", "Preview2") and the Back to Menu button.
    /// </summary>
    public static void MatchResults()
    {
        UI.Add<EventSystem>("EventSystem");
        GameObject canvas = UI.Object("Canvas");
        UI.Text("Title", canvas, "Results");
        UI.Text("WinnerTeamText", UI.Image("WinnerTeamImage", canvas).gameObject);
        UI.Text("Team1PointsText", UI.Image("Team1PointsImage", canvas).gameObject);
        UI.Text("Team2PointsText", UI.Image("Team2PointsImage", canvas).gameObject);
        UI.Button("BackToMenuButton", canvas);

        MatchResultsUIManager ui = UI.Add<MatchResultsUIManager>("MatchResultsUIManager", canvas);
        ui.MatchResultsManager = UI.Add<MatchResultsManager>("MatchResultsManager");
        ui.PlayerCharacterPreview1 = CharacterPreview(1);
        ui.PlayerCharacterPreview2 = CharacterPreview(2);
        UI.Fill(ui, canvas);
    }
}
