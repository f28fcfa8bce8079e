using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// The lobby managers' GameSceneName: FighterSpawner with the fighter avatar prefabs and two
    /// spawn points.
    /// </summary>
    public static void VersusGame_Network()
    {
        FighterSpawner spawner = UI.Add<FighterSpawner>("FighterSpawner");
        spawner.PlayerFighterPrefabs = Prefabs.PlayerFighterPrefabs;
        spawner.PlayerBudPrefabs = new GameObject[0];
        spawner.SpawnPoint = SpawnPoints(spawner.gameObject, "SpawnPoint", new Vector3(-3f, 0f, 0f), new Vector3(3f, 0f, 0f));
        spawner.FighterSpawnPoints = spawner.BudSpawnPoints = new Transform[0];
    }
}
