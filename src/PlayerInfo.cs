/*
 * Carries a player's PlayerData, whose Team platforms compare to tell allies from enemies.
 */
using UnityEngine;

public class PlayerInfo : MonoBehaviour
{
    public PlayerData PlayerData;
}
