/*
 * Keeps the score for two teams and reports when a team reaches the winning total. Each scored
 * point raises onPointsChanged. The win event and the winner lookup both test for exact equality
 * with PointsToWin.
 */
using UnityEngine;
using UnityEngine.Events;

public class VersusPointsManager : MonoBehaviour
{
    public UnityAction onPointsChanged;
    public UnityAction onPointsToWinReached;

    public int PointsToWin = 30;

    private int team1Points;
    private int team2Points;

    public int Team1Points => team1Points;
    public int Team2Points => team2Points;


    /// <summary>
    /// Only team indices 0 and 1 add a point, but onPointsChanged fires for any index.
    /// </summary>
    public void ScorePoint(int teamIndex)
    {
        if (teamIndex == 0)
        {
            team1Points++;
        }

        if (teamIndex == 1)
        {
            team2Points++;
        }

        onPointsChanged.Invoke();

        // With PointsToWin at 30, the win event fires when a team reaches exactly 30. A later
        // point taking that team to 31 does not fire it again.
        if (team1Points == PointsToWin || team2Points == PointsToWin)
        {
            onPointsToWinReached?.Invoke();
        }
    }

    /// <summary>
    /// Team 0 is checked first. It returns -1 when neither team is exactly at PointsToWin.
    /// </summary>
    public int GetWinnerTeam()
    {
        if (Team1Points == PointsToWin) return 0;
        if (Team2Points == PointsToWin) return 1;

        return -1;
    }
}
