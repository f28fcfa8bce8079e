/// <summary>
/// Fighter choices; a new FighterSetup holds the defaults (first character, class and special
/// ability).
/// </summary>
public class FighterSetup : PlayerSetup
{
    public enum PlayerCharacter
    {
        Mattias,
        Atos,
        Luna,
        Aetna
    }

    public enum PlayerClass
    {
        Default
    }

    public PlayerCharacter Character;
    public PlayerClass Class;
    public SpecialAbilities.SpecialAbility SpecialAbility;

    public override PlayerRole Role => PlayerRole.Fighter;
}
