/// <summary>
/// Static handoff from the finished match to the results scene. Team indices are 0 and 1; the
/// winner player datas are the winning team's fighter and builder.
/// </summary>
public class MatchResultsData
{
    public static int Team1Points;
    public static int Team2Points;
    public static int WinnerTeam;
    public static PlayerData WinnerPlayerData1;
    public static PlayerData WinnerPlayerData2;
    public static bool IsOnline;
}
