/*
 * Tracks the players in a versus match, keyed by player id. It keeps a dictionary for lookup and a
 * list for ordered access, once for the GameObjects and once for the PlayerData. It also keeps one
 * slot per team and role. Adding and removing keep all four collections and the slots in step, and
 * each change raises onPlayersChanged with the current object list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class VersusPlayerManager : MonoBehaviour
{
    public UnityAction<List<GameObject>> onPlayersChanged;

    protected GameObject _fighter1;
    protected GameObject _fighter2;
    protected GameObject _builder1;
    protected GameObject _builder2;

    protected List<GameObject> _playersList = new List<GameObject>();
    protected Dictionary<int, GameObject> _playersDict = new Dictionary<int, GameObject>();
    
    protected List<PlayerData> _playersDataList = new List<PlayerData>();
    protected Dictionary<int, PlayerData> _playersDataDict = new Dictionary<int, PlayerData>();


    public GameObject Fighter1 => _fighter1;
    public GameObject Fighter2 => _fighter2;
    public GameObject Builder1 => _builder1;
    public GameObject Builder2 => _builder2;

    public List<GameObject> Players => _playersList;
    public List<PlayerData> PlayersData => _playersDataList;


    /// <summary>
    /// Dictionary.Add throws on a duplicate id. It runs before the list adds, so a duplicate leaves
    /// the lists unchanged.
    /// </summary>
    public void AddPlayer(int id, GameObject playerObject, PlayerData playerData)
    {
        _playersDict.Add(id, playerObject);
        _playersList.Add(playerObject);

        _playersDataDict.Add(id, playerData);
        _playersDataList.Add(playerData);

        // Team 0 fills the slots numbered 1 and team 1 fills the slots numbered 2. Other team
        // values appear only in the lists and dictionaries. A second player with the same team and
        // role replaces the earlier one in its slot.
        if (playerData.Team == 0)
        {
            if (playerData.Setup.IsFighter) _fighter1 = playerObject;
            else if (playerData.Setup.IsBuilder) _builder1 = playerObject;
        }
        else if (playerData.Team == 1)
        {
            if (playerData.Setup.IsFighter) _fighter2 = playerObject;
            else if (playerData.Setup.IsBuilder) _builder2 = playerObject;
        }

        onPlayersChanged.Invoke(_playersList);
    }

    public void RemovePlayer(int id)
    {
        // Unknown ids throw KeyNotFoundException before anything is removed.
        GameObject player = _playersDict[id];
        PlayerData playerData = _playersDataDict[id];

        _playersDict.Remove(id);
        _playersList.Remove(player);

        _playersDataDict.Remove(id);
        _playersDataList.Remove(playerData);

        // Only the first slot that holds this object is cleared.
        if (_fighter1 == player) _fighter1 = null;
        else if (_fighter2 == player) _fighter2 = null;
        else if (_builder1 == player) _builder1 = null;
        else if (_builder2 == player) _builder2 = null;

        onPlayersChanged.Invoke(_playersList);
    }

    /// <summary>
    /// Throws KeyNotFoundException for an id that is not registered, as does GetPlayerData.
    /// </summary>
    public GameObject GetPlayer(int id)
    {
        return _playersDict[id];
    }

    public PlayerData GetPlayerData(int id)
    {
        return _playersDataDict[id];
    }
}
