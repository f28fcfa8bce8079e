/// <summary>
/// A player on this machine; Id is the PlayerInput index. Starts as a fighter with the default
/// setup.
/// </summary>
public class LocalPlayerData : PlayerData
{
    public LocalPlayerData(int id) : base(id, "Player " + (id + 1))
    {
        Setup = new FighterSetup();
    }
}
