/*
 * Spawns local players for the offline match. Each spawned player is bound to its own input
 * devices and control scheme through the Input System. The base class's
 * GetPlayerPrefab(PlayerData) dispatches to these two overloads by role. Each overload maps a
 * character value to a prefab set in the Inspector, and an unmapped character yields null.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class VersusOfflinePlayerSpawner : VersusPlayerSpawner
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

    /// <summary>
    /// The spawn position comes from the base class, so builders get the same height and depth
    /// offset there.
    /// </summary>
    public GameObject SpawnPlayer(PlayerData playerData, PlayerInputData playerInputData)
    {
        GameObject playerPrefab = GetPlayerPrefab(playerData);
        Vector3 spawnPosition = GetSpawnPosition(playerData);
        string controlScheme = playerInputData.controlScheme;

        // PlayerInput.Instantiate pairs the new object with the given player index, control scheme
        // and devices. A split-screen index of -1 means no split-screen slot is assigned.
        GameObject playerObject = PlayerInput.Instantiate(playerPrefab, playerInputData.index, controlScheme, -1, playerInputData.devices).gameObject;

        // An enabled CharacterController overrides direct transform moves, so it is turned off
        // while the position is set and turned back on afterwards.
        playerObject.GetComponent<CharacterController>().enabled = false;

        playerObject.GetComponent<PlayerInfo>().PlayerData = playerData;
        playerObject.transform.position = spawnPosition;

        playerObject.GetComponent<CharacterController>().enabled = true;

        return playerObject;
    }
}
