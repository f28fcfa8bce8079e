/*
 * Spawns and respawns players in an online match through Photon. Prefab selection and spawn
 * positions come from the base spawner, using the same character-to-prefab mapping as the offline
 * spawner. The player's data travels with the network instantiate call, so every client can
 * rebuild it. On respawn, the base class moves the player locally, and an RPC asks the other
 * clients to show the same respawn platform.
 */
using UnityEngine;
using Photon.Pun;

public class VersusOnlinePlayerSpawner : VersusPlayerSpawner
{
    [Header("Fighter prefabs")]
    public GameObject FighterMattiasPrefab;
    public GameObject FighterAtosPrefab;
    public GameObject FighterLunaPrefab;
    public GameObject FighterAetneaPrefab;

    [Header("Builder prefabs")]
    public GameObject BuilderMagicBudPrefab;

    protected override GameObject GetPlayerPrefab(FighterSetup.PlayerCharacter character)
    {
        switch (character)
        {
            case FighterSetup.PlayerCharacter.Mattias: return FighterMattiasPrefab;
            case FighterSetup.PlayerCharacter.Atos: return FighterAtosPrefab;
            case FighterSetup.PlayerCharacter.Luna: return FighterLunaPrefab;
            case FighterSetup.PlayerCharacter.Aetna: return FighterAetneaPrefab;
            default: return null;
        }
    }

    protected override GameObject GetPlayerPrefab(BuilderSetup.PlayerCharacter character)
    {
        switch (character)
        {
            case BuilderSetup.PlayerCharacter.MagicBud: return BuilderMagicBudPrefab;
            default: return null;
        }
    }

    public GameObject SpawnPlayer(PlayerData playerData)
    {
        GameObject playerPrefab = GetPlayerPrefab(playerData);
        Vector3 spawnPosition = GetSpawnPosition(playerData);

        // This array is decoded again on every client by PlayerData.FromObjectsArray in
        // NetworkPlayerInstantiateNotifier.
        object[] instantiationData = PlayerData.ToObjectsArray(playerData);

        // PhotonNetwork.Instantiate identifies the prefab by name, so each prefab's name must be
        // one that Photon's prefab pool can load. Group 0 is the default interest group.
        return PhotonNetwork.Instantiate(playerPrefab.name, spawnPosition, Quaternion.identity, 0, instantiationData);
    }

    public override void RespawnPlayer(GameObject playerObject, PlayerData playerData)
    {
        base.RespawnPlayer(playerObject, playerData);

        // This is the same team-based choice the base class makes, with team 0 using the team 1
        // point and any other team using team 2.
        Vector3 respawnPosition = playerData.Team == 0 ? RespawnPositionTeam1.position : RespawnPositionTeam2.position;

        // The RPC is sent through a PhotonView on this spawner's own object, so the spawner needs
        // one.
        GetComponent<PhotonView>().RPC("RPC_RespawnPointPrefab", RpcTarget.Others, respawnPosition);
    }

    [PunRPC]
    private void RPC_RespawnPointPrefab(Vector3 respawnPos)
    {
        // The platform is a plain local Instantiate, not a networked object, so each client
        // creates and destroys its own copy.
        GameObject spawnPointObject = Instantiate(SpawnPointPrefab);

        spawnPointObject.transform.position = respawnPos;
        spawnPointObject.GetComponent<SpawnPoint>().DestroyDelayed(RespawnPlatformDeactivationDelay);
    }
}
