/*
 * Sends the player back from the results screen: an online match leaves the Photon room for good
 * and returns to the online menu, an offline one goes to the main menu.
 */
using Photon.Pun;
using UnityEngine;

public class MatchResultsManager : MonoBehaviour
{
    /// <summary> Handles returning to the main menu. </summary>
    public void BackToMenu()
    {
        if (MatchResultsData.IsOnline)
        {
            PhotonNetwork.LeaveRoom(false);
            Singleton<ScenesManager>.Instance.SwitchScene(ScenesManager.SceneName.OnlineMenu);
        }
        else
        {
            Singleton<ScenesManager>.Instance.SwitchScene(ScenesManager.SceneName.MainMenu);
        }
    }
}
