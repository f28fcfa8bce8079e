/// <summary>
/// Holds one OnlinePlayerData in a static field readable from any code.
/// </summary>
public class OnlineLobbyData
{
    public static OnlinePlayerData PlayerData;
}
