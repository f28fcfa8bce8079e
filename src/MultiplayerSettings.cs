/*
 * Holds the room size and the build indices of the menu and game scenes, reachable through a
 * static set in Awake.
 */
using UnityEngine;
using Photon.Pun;
using Photon.Realtime;

public class MultiplayerSettings : Singleton_Network<MultiplayerSettings>
{
    public int maxPlayers;
    public static MultiplayerSettings multiplayerSettings;

    //Scene index reference
    public int menuScene;
    public int multiplayerScene;

    void Awake()
    {
        multiplayerSettings = Instance;
    }

}
