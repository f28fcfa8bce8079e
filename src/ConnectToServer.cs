/*
 * Connects to Photon from a button click, then loads the lobby scene once the master server
 * connection succeeds.
 */
using UnityEngine;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine.SceneManagement;
using UnityEngine.UI;



public class ConnectToServer : MonoBehaviourPunCallbacks
{
    public string LobbyScene;

    public Text ButtonText;

    public void OnClickConnect()
    {
        ButtonText.text = "Connecting...";
        PhotonNetwork.ConnectUsingSettings();
        // Lets later PhotonNetwork.LoadLevel calls on the master client bring the whole room into
        // the same scene.
        PhotonNetwork.AutomaticallySyncScene = true;
    }

    public override void OnConnectedToMaster()
    {
        Debug.Log("Player has connected to the Photon Master Server");
        SceneManager.LoadScene(LobbyScene);
    }
}
