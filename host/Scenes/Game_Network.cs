using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// The room drivers' game scene: GameSetup with two spawn points per team (team 1 at x = -5,
    /// team 2 at x = 5), dealing team 1 first.
    /// </summary>
    public static void Game_Network()
    {
        Prefabs.RegisterPhotonPrefabs();
        GameSetup setup = UI.Add<GameSetup>("GameSetup");
        setup.SpawnPointTeam1 = SpawnPoints(setup.gameObject, "SpawnPointTeam1", new Vector3(-5f, 0f, 0f), new Vector3(-5f, 0f, 2f));
        setup.SpawnPointTeam2 = SpawnPoints(setup.gameObject, "SpawnPointTeam2", new Vector3(5f, 0f, 0f), new Vector3(5f, 0f, 2f));
        setup.NextPlayersTeam = 1;
    }

    private static Transform[] SpawnPoints(GameObject parent, string name, params Vector3[] positions)
    {
        Transform[] points = new Transform[positions.Length];
        for (int i = 0; i < points.Length; i++)
        {
            points[i] = UI.Point(name + i, parent, positions[i]);
        }
        return points;
    }
}
