/*
 * Looks up the PlayerMovementController on the same GameObject in Awake and keeps it for
 * handleJump.
 */
using UnityEngine;

public class PlayerJumpController : MonoBehaviour
{
    private PlayerMovementController _playerController;

    void Awake()
    {
        _playerController = GetComponent<PlayerMovementController>();
    }

    private void handleJump()
    {
    }
}
