using UnityEngine;

/// <summary>
/// A player in a match: id, name, team and the setup chosen in the lobby. Teams are 0 and 1.
/// </summary>
public abstract class PlayerData
{
    public int Id { get; private set; }
    public string Name;
    public int Team;
    public PlayerSetup Setup;

    public Color TeamColor => GetColorFromTeam(Team);

    protected PlayerData(int id, string name)
    {
        Id = id;
        Name = name;
    }

    /// <summary>
    /// Team 0 is blue, team 1 red; any other value (no team yet) is white.
    /// </summary>
    public static Color GetColorFromTeam(int team)
    {
        if (team == 0)
        {
            return new Color(0.2f, 0.4f, 1f);
        }
        else if (team == 1)
        {
            return new Color(1f, 0.25f, 0.2f);
        }

        return Color.white;
    }

    /// <summary>
    /// Plain values only, so the array can travel as network instantiation data: Id, Name, Team,
    /// then the setup with its enums as ints: Role, Character, Class, SpecialAbility, and for
    /// builders PrimaryPlatform, SecondaryPlatform, TertiaryPlatform.
    /// </summary>
    public static object[] ToObjectsArray(PlayerData playerData)
    {
        if (playerData.Setup.IsFighter)
        {
            FighterSetup fighterSetup = (FighterSetup)playerData.Setup;

            return new object[]
            {
                playerData.Id, playerData.Name, playerData.Team,
                (int)fighterSetup.Role, (int)fighterSetup.Character, (int)fighterSetup.Class, (int)fighterSetup.SpecialAbility
            };
        }

        BuilderSetup builderSetup = (BuilderSetup)playerData.Setup;

        return new object[]
        {
            playerData.Id, playerData.Name, playerData.Team,
            (int)builderSetup.Role, (int)builderSetup.Character, (int)builderSetup.Class, (int)builderSetup.SpecialAbility,
            (int)builderSetup.PrimaryPlatform, (int)builderSetup.SecondaryPlatform, (int)builderSetup.TertiaryPlatform
        };
    }

    /// <summary>
    /// Reverses ToObjectsArray. The array only crosses the network in online matches, so the result
    /// is an OnlinePlayerData.
    /// </summary>
    public static PlayerData FromObjectsArray(object[] data)
    {
        PlayerData playerData = new OnlinePlayerData((int)data[0], (string)data[1]);
        playerData.Team = (int)data[2];

        if ((PlayerSetup.PlayerRole)(int)data[3] == PlayerSetup.PlayerRole.Fighter)
        {
            playerData.Setup = new FighterSetup()
            {
                Character = (FighterSetup.PlayerCharacter)(int)data[4],
                Class = (FighterSetup.PlayerClass)(int)data[5],
                SpecialAbility = (SpecialAbilities.SpecialAbility)(int)data[6]
            };
        }
        else
        {
            playerData.Setup = new BuilderSetup()
            {
                Character = (BuilderSetup.PlayerCharacter)(int)data[4],
                Class = (BuilderSetup.PlayerClass)(int)data[5],
                SpecialAbility = (BuilderSpecialAbilities.SpecialAbility)(int)data[6],
                PrimaryPlatform = (PlatformData.PlatformType)(int)data[7],
                SecondaryPlatform = (PlatformData.PlatformType)(int)data[8],
                TertiaryPlatform = (PlatformData.PlatformType)(int)data[9]
            };
        }

        return playerData;
    }
}
