/*
 * Shared spawning logic for versus matches. Subclasses map character values to prefabs. This class
 * picks the overload from the player's role, computes spawn positions from the team's spawn point,
 * and performs the local respawn. A respawn moves a fighter to a temporary spawn platform, and the
 * platform is removed after a delay.
 */
using UnityEngine;

public abstract class VersusPlayerSpawner : MonoBehaviour
{
    [Space]
    public float RespawnPlatformDeactivationDelay = 5f;
    public SpawnPoint SpawnPointTeam1;
    public SpawnPoint SpawnPointTeam2;
    public Transform RespawnPositionTeam1;
    public Transform RespawnPositionTeam2;
    public GameObject SpawnPointPrefab;

    protected abstract GameObject GetPlayerPrefab(FighterSetup.PlayerCharacter character);
    protected abstract GameObject GetPlayerPrefab(BuilderSetup.PlayerCharacter character);

    /// <summary>
    /// The setup is cast to FighterSetup or BuilderSetup according to its role flag. A setup that
    /// is neither role returns null.
    /// </summary>
    protected GameObject GetPlayerPrefab(PlayerData playerData)
    {
        if (playerData.Setup.IsFighter)
        {
            return GetPlayerPrefab((playerData.Setup as FighterSetup).Character);
        }
        else if (playerData.Setup.IsBuilder)
        {
            return GetPlayerPrefab((playerData.Setup as BuilderSetup).Character);
        }

        return null;
    }

    protected Vector3 GetSpawnPosition(PlayerData playerData)
    {
        // Team 0 uses SpawnPointTeam1 and any other team value uses SpawnPointTeam2.
        Vector3 spawnPosition = playerData.Team == 0 ? SpawnPointTeam1.SpawnPosition.position : SpawnPointTeam2.SpawnPosition.position;

        // Builders start raised and set back from the team's spawn point. For example, a spawn
        // point at (0, 0, 0) gives a builder (0, 2, 2.5).
        if (playerData.Setup.IsBuilder)
        {
            spawnPosition.y += 2f;
            spawnPosition.z += 2.5f;
        }

        return spawnPosition;
    }

    /// <summary>
    /// Only objects with a PlayerStateMachine, meaning fighters, are respawned. Other objects are
    /// logged and left where they are.
    /// </summary>
    public virtual void RespawnPlayer(GameObject playerObject, PlayerData playerData)
    {
        if (playerObject.GetComponent<PlayerStateMachine>() == null)
        {
            Debug.Log("Object is not a Fighter");
            return;
        }

        Vector3 respawnPosition = playerData.Team == 0 ? RespawnPositionTeam1.position : RespawnPositionTeam2.position;

        GameObject spawnPointObject = Instantiate(SpawnPointPrefab);

        spawnPointObject.transform.position = respawnPosition;
        SpawnPoint spawnPoint = spawnPointObject.GetComponent<SpawnPoint>();

        // The player moves to the platform's own SpawnPosition, not to the respawn transform. The
        // CharacterController is disabled during the move so that it does not override the new
        // position.
        playerObject.GetComponent<PlayerStateMachine>().CharacterController.enabled = false;
        playerObject.GetComponent<PlayerStateMachine>().CharacterController.transform.position = spawnPoint.SpawnPosition.position;
        playerObject.GetComponent<PlayerStateMachine>().CharacterController.enabled = true;

        spawnPoint.DestroyDelayed(RespawnPlatformDeactivationDelay);
    }
}
