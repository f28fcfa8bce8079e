/// <summary>
/// Builder choices; a new BuilderSetup holds the defaults, with the same platform slots
/// BuilderBuildLogic starts with.
/// </summary>
public class BuilderSetup : PlayerSetup
{
    public enum PlayerCharacter
    {
        MagicBud
    }

    public enum PlayerClass
    {
        Default
    }

    public PlayerCharacter Character;
    public PlayerClass Class;
    public BuilderSpecialAbilities.SpecialAbility SpecialAbility;

    public PlatformData.PlatformType PrimaryPlatform = PlatformData.PlatformType.Normal;
    public PlatformData.PlatformType SecondaryPlatform = PlatformData.PlatformType.Heavy;
    public PlatformData.PlatformType TertiaryPlatform = PlatformData.PlatformType.Barrier;

    public override PlayerRole Role => PlayerRole.Builder;
}
