using System;
using System.Collections.Generic;
using Photon.Pun;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>The offline match's points to win (--points).</summary>
    public static int PointsToWin = 5;

    /// <summary>The offline match's time limit in seconds, 0 for none (--time-limit).</summary>
    public static float MatchTimeLimit = 60f;

    /// <summary>
    /// Fills VersusOfflineLobbyData as the lobby's Play does, for starting the game scene directly
    /// (--lineup): one entry a player, "F" or "B" for the role, then the team (by default the
    /// lobby's index / 2), e.g. "F0,B0,F1,B1", and the choices (SetChoices). Each player gets a
    /// gamepad of its own.
    /// </summary>
    public static void FillOfflineLobby(string lineup)
    {
        VersusOfflineLobbyData.PlayerDatas = new List<LocalPlayerData>();
        VersusOfflineLobbyData.PlayerInputDatas = new List<PlayerInputData>();
        string[] entries = lineup.Split(',', StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < entries.Length; i++)
        {
            LocalPlayerData player = new LocalPlayerData(i);
            string[] entry = entries[i].Split(':');
            player.Team = entry[0].Length > 1 ? int.Parse(entry[0].Substring(1)) : i / 2;
            if (char.ToUpperInvariant(entries[i][0]) == 'B')
            {
                player.Setup = new BuilderSetup();
            }
            if (entry.Length > 1)
            {
                SetChoices(player.Setup, entry[1].Split('+'));
            }
            InputDevice device = InputSystem.AddDevice("Gamepad");
            VersusOfflineLobbyData.PlayerDatas.Add(player);
            VersusOfflineLobbyData.PlayerInputDatas.Add(new PlayerInputData(i, device.layout, new[] { device }));
        }
    }

    /// <summary>
    /// A lineup entry's choices after ":": the fighter's special ability, or the builder's
    /// platforms joined by "+" (e.g. "F1:Slow", "B0:Trap+Stun+Slow").
    /// </summary>
    private static void SetChoices(PlayerSetup setup, string[] choices)
    {
        if (setup is FighterSetup fighter)
        {
            fighter.SpecialAbility = Enum.Parse<SpecialAbilities.SpecialAbility>(choices[0]);
            return;
        }
        BuilderSetup builder = (BuilderSetup)setup;
        PlatformData.PlatformType[] platforms = Array.ConvertAll(choices, Enum.Parse<PlatformData.PlatformType>);
        builder.PrimaryPlatform = platforms[0];
        builder.SecondaryPlatform = platforms.Length > 1 ? platforms[1] : builder.SecondaryPlatform;
        builder.TertiaryPlatform = platforms.Length > 2 ? platforms[2] : builder.TertiaryPlatform;
    }

    /// <summary>
    /// The offline match: the game manager with its spawner and countdowns in the match's arena
    /// (MatchArena), and the HUD with the pause menu (MatchHud).
    /// </summary>
    public static void VersusOfflineGame()
    {
        GameObject game = UI.Object("GameManager");
        VersusOfflinePlayerSpawner spawner = game.AddComponent<VersusOfflinePlayerSpawner>();
        VersusOfflineGameManager manager = game.AddComponent<VersusOfflineGameManager>();
        MatchArena(manager, spawner, false);
        spawner.FighterMattiasPrefab = Prefabs.Fighter(FighterSetup.PlayerCharacter.Mattias, false);
        spawner.FighterAtosPrefab = Prefabs.Fighter(FighterSetup.PlayerCharacter.Atos, false);
        spawner.FighterLunaPrefab = Prefabs.Fighter(FighterSetup.PlayerCharacter.Luna, false);
        spawner.FighterAetneaPrefab = Prefabs.Fighter(FighterSetup.PlayerCharacter.Aetna, false);
        spawner.BuilderMagicBudPrefab = Prefabs.Builder(false);

        Text[] texts = MatchHud<VersusOfflineGameUIManager>(manager, UI.Object("Canvas"));
        manager.MatchStartCountdown = CountdownTo("MatchStartCountdown", game, texts[0]);
        manager.MatchTimeCountdown = CountdownTo("MatchTimeCountdown", game, texts[1]);
        manager.MatchEndingCountdown = CountdownTo("MatchEndingCountdown", game, texts[2]);
    }

    /// <summary>
    /// The match's arena, offline and online: a ground under each team's point with a gap between
    /// them; a rising Arena (DeathArea below, the arena limits and the respawn positions); the
    /// followed camera and the platform manager (online with a PhotonView); the game manager's
    /// settings and the spawner's points.
    /// </summary>
    private static void MatchArena(VersusGameManager manager, VersusPlayerSpawner spawner, bool online)
    {
        UI.Add<EventSystem>("EventSystem");
        GameObject camera = MainCamera(new Vector3(0f, 4f, -15f));

        UI.Box("GroundTeam1", null, new Vector3(-6f, -1f, 0f), new Vector3(8f, 2f, 3f));
        UI.Box("GroundTeam2", null, new Vector3(6f, -1f, 0f), new Vector3(8f, 2f, 3f));
        GameObject arena = UI.Object("Arena");
        BoxCollider deathArea = UI.Box("DeathArea", arena, new Vector3(0f, -8f, 0f), new Vector3(60f, 4f, 10f));
        deathArea.isTrigger = true;
        // Ignore Raycast: the DeathArea never stops a platform from being placed.
        deathArea.gameObject.layer = 2;
        ArenaLimitManager limits = UI.Add<ArenaLimitManager>("ArenaLimits", arena);
        limits.UpLimit = UI.Point("UpLimit", limits.gameObject, new Vector3(0f, 20f, 0f));
        limits.DownLimit = UI.Point("DownLimit", limits.gameObject, new Vector3(0f, -4f, 0f));
        limits.LeftLimit = UI.Point("LeftLimit", limits.gameObject, new Vector3(-14f, 0f, 0f));
        limits.RightLimit = UI.Point("RightLimit", limits.gameObject, new Vector3(14f, 0f, 0f));

        PlatformManager platforms = UI.Add<PlatformManager>("PlatformManager");
        platforms.PlatformsInventory = Inventories.Platforms;
        platforms.PlatformNotBuildablePrefab = Prefabs.PlatformNotBuildable;
        platforms.PlacingCollisionLayerMask = 1 | 1 << Prefabs.PlatformLayer;
        platforms.Online = online;
        if (online)
        {
            platforms.gameObject.AddComponent<PhotonView>();
        }

        manager.GetComponent<VersusPointsManager>().PointsToWin = PointsToWin;
        manager.CameraFollowTargets = camera.AddComponent<CameraFollowTargets>();
        manager.MoveUpwards = arena.AddComponent<MoveUpwards>();
        manager.MoveUpwardsEnabled = true;
        manager.MatchTimeLimitEnabled = MatchTimeLimit > 0f;
        manager.MatchTimeLimit = MatchTimeLimit;

        spawner.SpawnPointPrefab = Prefabs.SpawnPoint;
        spawner.SpawnPointTeam1 = SpawnPointAt("SpawnPointTeam1", -6f);
        spawner.SpawnPointTeam2 = SpawnPointAt("SpawnPointTeam2", 6f);
        spawner.RespawnPositionTeam1 = UI.Point("RespawnPositionTeam1", arena, new Vector3(-6f, 4f, 0f));
        spawner.RespawnPositionTeam2 = UI.Point("RespawnPositionTeam2", arena, new Vector3(6f, 4f, 0f));
    }

    /// <summary>
    /// The match HUD under canvas with its UI manager of type T: countdown, points, match time,
    /// ending, the pause menu and the players' gauges. Returns the countdown texts: start, match
    /// time and ending.
    /// </summary>
    private static Text[] MatchHud<T>(VersusGameManager manager, GameObject canvas) where T : VersusGameUIManager
    {
        Text countdown = UI.Text("CountdownText", UI.Object("GameCountdownUI", canvas));
        GameObject players = UI.Object("PlayersUI", canvas);
        GameObject points = UI.Object("PointsUI", canvas);
        UI.Text("Team1PointsText", points, "0");
        UI.Text("Team2PointsText", points, "0");
        Text matchTime = UI.Text("MatchTimeText", UI.Object("MatchTimeUI", canvas));
        GameObject ending = UI.Object("GameEndingUI", canvas);
        UI.Text("EndingTitle", ending, "FINISH");
        Text endingText = UI.Text("MatchEndingText", ending);

        GameObject pause = UI.Object("PauseMenuContainer", canvas);
        UI.Text("PauseTitle", pause, "PAUSE");
        PauseMenuManager pauseMenu = pause.AddComponent<PauseMenuManager>();
        pauseMenu.PauseMenu = pause;
        pauseMenu.ResumeButton = UI.Button("PauseResumeButton", pause);
        pauseMenu.QuitButton = UI.Button("PauseQuitButton", pause);
        pause.SetActive(false);

        T ui = UI.Add<T>("GameUIManager", canvas);
        ui.GameManager = manager;
        for (int team = 1; team <= 2; team++)
        {
            Gauge<FighterSpecialAbilityUIManager>("Fighter" + team + "SpecialAbility", players);
            Gauge<BuilderSpecialAbilityUIManager>("Builder" + team + "SpecialAbility", players);
            Gauge<BuilderFuelUiManager>("Builder" + team + "Fuel", players);
            BuilderPlatformControlUIManager[] controls = new BuilderPlatformControlUIManager[3];
            for (int i = 0; i < controls.Length; i++)
            {
                controls[i] = Gauge<BuilderPlatformControlUIManager>("Builder" + team + "PlatformControl" + (i + 1), players);
                controls[i].PlatformIndex = i;
            }
            typeof(VersusGameUIManager).GetField("Builder" + team + "PlatformControlUIs").SetValue(ui, controls);
        }
        UI.Fill(ui, canvas);
        return new[] { countdown, matchTime, endingText };
    }

    /// <summary>
    /// The main camera, tagged MainCamera, at a position.
    /// </summary>
    private static GameObject MainCamera(Vector3 position)
    {
        GameObject camera = UI.Object("Main Camera", null, typeof(Camera));
        camera.tag = "MainCamera";
        camera.transform.position = position;
        return camera;
    }

    private static SpawnPoint SpawnPointAt(string name, float x)
    {
        GameObject spawnPoint = UnityEngine.Object.Instantiate(Prefabs.SpawnPoint);
        spawnPoint.name = name;
        spawnPoint.transform.position = new Vector3(x, 0f, 0f);
        return spawnPoint.GetComponent<SpawnPoint>();
    }

    private static Countdown CountdownTo(string name, GameObject parent, Text text)
    {
        Countdown countdown = UI.Add<Countdown>(name, parent);
        countdown.TextToUpdate = text;
        return countdown;
    }

    /// <summary>
    /// A HUD gauge "NAMEUI" with its ProgressBar "NAMEBar" (fill "NAMEFill") and, where the manager
    /// has one, its icon "NAMEIcon", grey until ready.
    /// </summary>
    private static T Gauge<T>(string name, GameObject parent) where T : Component
    {
        T gauge = UI.Add<T>(name + "UI", parent);
        ProgressBar bar = UI.Add<ProgressBar>(name + "Bar", gauge.gameObject);
        bar.fill = UI.Image(name + "Fill", bar.gameObject);
        Dictionary<string, object> values = new Dictionary<string, object>
        {
            { "ProgressBar", bar },
            { "IconImage", typeof(T).GetField("IconImage") != null ? UI.Image(name + "Icon", gauge.gameObject) : null },
            { "NotReadyIconColor", new Color(0.5f, 0.5f, 0.5f, 1f) },
            { "ReadyIconColor", Color.white }
        };
        foreach (KeyValuePair<string, object> value in values)
        {
            typeof(T).GetField(value.Key)?.SetValue(gauge, value.Value);
        }
        return gauge;
    }
}
