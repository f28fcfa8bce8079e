using UnityEngine;
using Photon.Pun;

/// <summary>
/// Spawns the local player's networked prefab at a random spawn point.
/// </summary>
public class FighterSpawner : MonoBehaviour
{
    public GameObject[] PlayerFighterPrefabs, PlayerBudPrefabs;

    public Transform[] SpawnPoint, FighterSpawnPoints, BudSpawnPoints;

    // Start is called before the first frame update
    void Start()
    {
        // Random.Range with ints excludes the maximum, so the index stays within SpawnPoint.
        int randomSpawnPoint = Random.Range(0, SpawnPoint.Length);
        Transform randomPoint = SpawnPoint[randomSpawnPoint];

        //"playerAvatar" means the entire prefab is either Fighter or Bud
        Debug.Log((int)PhotonNetwork.LocalPlayer.CustomProperties["playerAvatar"]);
        // PhotonNetwork.Instantiate takes a prefab name, so the chosen prefab must be loadable by
        // that name; the index comes from the local player's "playerAvatar" property.
        GameObject player = PhotonNetwork.Instantiate(this.PlayerFighterPrefabs[(int)PhotonNetwork.LocalPlayer.CustomProperties["playerAvatar"]].name, randomPoint.position, Quaternion.identity, 0);
        // Naming the object after its spawn index shows which point was used.
        player.name = randomSpawnPoint.ToString();

    }

    void SpawnFighter()
    {
        //Gameobject to get the index at which I 'll get the prefab and which is also the chosen avatar
        int playerSelectionFighter = (int)PhotonNetwork.LocalPlayer.CustomProperties["playerFighterAvatar"];
        int spawnPointIndex = (int)PhotonNetwork.LocalPlayer.CustomProperties["spawnPointFighter"];

        GameObject playerPrefab = PlayerFighterPrefabs[playerSelectionFighter];
        Transform spawnPoint = SpawnPoint[spawnPointIndex];
    }

    void SpawnBud()
    {
        //Gameobject to get the index at which I 'll get the prefab and which is also the chosen avatar
        int playerSelectionBud = (int)PhotonNetwork.LocalPlayer.CustomProperties["playerBudAvatar"];
        int spawnPointIndex = (int)PhotonNetwork.LocalPlayer.CustomProperties["spawnPointBud"];

        GameObject playerPrefab = PlayerFighterPrefabs[playerSelectionBud];
        Transform spawnPoint = SpawnPoint[spawnPointIndex];

    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
