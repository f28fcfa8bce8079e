/*
 * Tracks the players who joined through the required PlayerInputManager, keyed by player index. It
 * updates that map and then re-raises the join and leave messages as C# events. DisconnectPlayer
 * destroys a player's object, and GetPlayerInputData takes a snapshot of each tracked player's
 * index, control scheme and devices.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;

[RequireComponent(typeof(PlayerInputManager))]
public class VersusOfflineLobbyPlayerInputManager : MonoBehaviour
{
    private Dictionary<int, PlayerInput> _inputs = new Dictionary<int, PlayerInput>();

    // Events
    public event System.Action<PlayerInput> onPlayerJoined;
    public event System.Action<PlayerInput> onPlayerLeft;

    // Custom callbacks for PlayerInputManager events
    void OnPlayerJoined(PlayerInput playerInput)
    {
        _inputs.Add(playerInput.playerIndex, playerInput);

        onPlayerJoined?.Invoke(playerInput);
    }

    void OnPlayerLeft(PlayerInput playerInput)
    {
        _inputs.Remove(playerInput.playerIndex);

        onPlayerLeft?.Invoke(playerInput);
    }

    public void DisconnectPlayer(int playerIndex)
    {
        // An index not in the map throws KeyNotFoundException; the map entry itself is removed
        // later, in OnPlayerLeft.
        Destroy(_inputs[playerIndex].gameObject);
    }

    public List<PlayerInputData> GetPlayerInputData()
    {
        List<PlayerInputData> inputDatas = new List<PlayerInputData>();

        foreach (PlayerInput input in _inputs.Values)
        {
            inputDatas.Add(
                new PlayerInputData(input.playerIndex, input.currentControlScheme, input.devices.ToArray())
            );
        }

        return inputDatas;
    }
}
