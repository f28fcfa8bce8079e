/*
 * Connects a network-spawned player object to the local match on every client. When Photon
 * instantiates the object, the player data sent with the instantiate call is decoded, the object
 * is registered with the online game manager's player manager, and it is set up either as a
 * fighter or as a builder. When the object is destroyed, it is unregistered using the data stored
 * on its PlayerInfo component.
 */
using UnityEngine;
using Photon.Pun;

public class NetworkPlayerInstantiateNotifier : MonoBehaviour, IPunInstantiateMagicCallback
{
    public void OnPhotonInstantiate(PhotonMessageInfo info)
    {
        // InstantiationData is the object array that VersusOnlinePlayerSpawner built with
        // PlayerData.ToObjectsArray, so both sides must use the same layout.
        PlayerData playerData = PlayerData.FromObjectsArray(info.photonView.InstantiationData);

        Debug.Log("NetworkPlayerInstantiateNotifier - OnPhotonInstantiate. Player id: " + playerData.Id + ", Name: " + playerData.Name + ", Team: " + playerData.Team + ", Role: " + playerData.Setup.Role);

        // Registration is skipped when no online game manager exists in the scene. The online
        // manager's Update counts these registrations against the room size to decide when loading
        // is finished.
        VersusOnlineGameManager gameManager = FindObjectOfType<VersusOnlineGameManager>();
        if (gameManager != null)
        {
            gameManager.PlayerManager.AddPlayer(playerData.Id, gameObject, playerData);
        }

        // Any setup that is not a fighter is treated as a builder, so the object must carry a
        // BuilderManager.
        if (playerData.Setup.IsFighter)
        {
            GetComponent<PlayerStateMachine>().SetupPlayer(playerData);
        }
        else
        {
            GetComponent<BuilderManager>().SetupPlayer(playerData);
        }
    }

    void OnDestroy()
    {
        // This reads the data from PlayerInfo rather than from the instantiation data, so
        // PlayerInfo must hold the same Id that was registered.
        PlayerData playerData = GetComponent<PlayerInfo>().PlayerData;

        Debug.Log("NetworkPlayerInstantiateNotifier - OnDestroy. Player id: " + playerData.Id + ", Name: " + playerData.Name + ", Team: " + playerData.Team + ", Role: " + playerData.Setup.Role);

        VersusOnlineGameManager gameManager = FindObjectOfType<VersusOnlineGameManager>();
        if (gameManager != null)
        {
            gameManager.PlayerManager.RemovePlayer(playerData.Id);
        }
    }
}
