/// <summary>
/// A player in an online room; Id is the Photon ActorNumber minus 1 and Name its NickName. The
/// setup is set by whoever builds it, from the lobby or from the player's properties.
/// </summary>
public class OnlinePlayerData : PlayerData
{
    public OnlinePlayerData(int id) : base(id, null)
    {
    }

    public OnlinePlayerData(int id, string name) : base(id, name)
    {
    }
}
