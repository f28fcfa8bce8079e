using Photon.Pun;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// The lockstep game scene, loaded for both players of a LockStepLobby room: LockStepManager
    /// with its PhotonView, SceneManagerLockStep, and FighterSpawner spawning each player's
    /// LockStepPlayer at one of two spawn points (apart in depth, so the players never block each other).
    /// </summary>
    public static void LockStep()
    {
        UI.Object("LockStepManager", null, typeof(PhotonView), typeof(LockStepManager));
        UI.Add<SceneManagerLockStep>("SceneManagerLockStep");
        FighterSpawner spawner = UI.Add<FighterSpawner>("FighterSpawner");
        spawner.PlayerFighterPrefabs = new[] { Prefabs.LockStepPlayer };
        spawner.SpawnPoint = SpawnPoints(spawner.gameObject, "SpawnPoint", new Vector3(-3f, 0f, 0f), new Vector3(3f, 0f, 2f));
    }
}
