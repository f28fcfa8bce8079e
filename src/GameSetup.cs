/*
 * Holds two teams' spawn points and the team for the next player, reachable through a static copy
 * of the singleton instance set when enabled.
 */
using UnityEngine;
using Photon.Pun;
using Photon.Realtime;

public class GameSetup : Singleton_Network<GameSetup>
{
    public static GameSetup gameSetup;

    public Transform[] SpawnPointTeam1;
    public Transform[] SpawnPointTeam2;

    public int NextPlayersTeam;

    public override void OnEnable()
    {
        base.OnEnable();


        gameSetup = Instance;
    }

    public void UpdateTeam()
    {
        // Any value other than 1, including the default 0, becomes 1, so teams alternate 1, 2, 1.
        if (NextPlayersTeam == 1)
        {
            NextPlayersTeam = 2;
        }
        else
        {
            NextPlayersTeam = 1;
        }
    }
}
