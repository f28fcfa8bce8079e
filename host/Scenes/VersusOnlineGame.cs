using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// The online match: the game manager object with the online managers, its PhotonView, the
    /// spawner with the online (Resources) prefabs and the three RoomSyncedCountdowns, each on a
    /// room key of its own; the arena as offline with the PlatformManager online; the HUD with the
    /// QuittingUI shown when a player leaves.
    /// </summary>
    public static void VersusOnlineGame()
    {
        GameObject game = UI.Object("GameManager");
        VersusOnlinePlayerSpawner spawner = game.AddComponent<VersusOnlinePlayerSpawner>();
        VersusOnlineGameManager manager = game.AddComponent<VersusOnlineGameManager>();
        MatchArena(manager, spawner, true);
        spawner.FighterMattiasPrefab = Prefabs.Fighter(FighterSetup.PlayerCharacter.Mattias, true);
        spawner.FighterAtosPrefab = Prefabs.Fighter(FighterSetup.PlayerCharacter.Atos, true);
        spawner.FighterLunaPrefab = Prefabs.Fighter(FighterSetup.PlayerCharacter.Luna, true);
        spawner.FighterAetneaPrefab = Prefabs.Fighter(FighterSetup.PlayerCharacter.Aetna, true);
        spawner.BuilderMagicBudPrefab = Prefabs.Builder(true);

        GameObject canvas = UI.Object("Canvas");
        UI.Text("QuittingText", UI.Object("QuittingUI", canvas), "A player left the match");
        Text[] texts = MatchHud<VersusOnlineGameUIManager>(manager, canvas);
        manager.MatchStartCountdown = SyncedCountdown("MatchStartCountdown", game, texts[0], manager.MatchStartTime);
        manager.MatchTimeCountdown = SyncedCountdown("MatchTimeCountdown", game, texts[1], manager.MatchTimeLimit);
        manager.MatchEndingCountdown = SyncedCountdown("MatchEndingCountdown", game, texts[2], manager.MatchEndingTime);
    }

    /// <summary>
    /// A countdown of the given length on every client (only the master's start sets it there).
    /// </summary>
    private static RoomSyncedCountdown SyncedCountdown(string name, GameObject parent, Text text, float seconds)
    {
        RoomSyncedCountdown countdown = UI.Add<RoomSyncedCountdown>(name, parent);
        countdown.StartTimeKey = name;
        countdown.CountdownTime = seconds;
        countdown.TextToUpdate = text;
        return countdown;
    }
}
