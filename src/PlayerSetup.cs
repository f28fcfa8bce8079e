/// <summary>
/// What a player chose in the lobby. The role decides the concrete type: FighterSetup or
/// BuilderSetup.
/// </summary>
public abstract class PlayerSetup
{
    public enum PlayerRole
    {
        Fighter,
        Builder
    }

    public abstract PlayerRole Role { get; }

    public bool IsFighter => Role == PlayerRole.Fighter;
    public bool IsBuilder => Role == PlayerRole.Builder;
}
