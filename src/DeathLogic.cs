using System;
using UnityEngine;

/// <summary>
/// Raises onDeath when the fighter enters the trigger named DeathAreaName. Online, only the
/// owner's copy raises it, so a death is handled once.
/// </summary>
public class DeathLogic : MonoBehaviour
{
    public string DeathAreaName = "DeathArea";
    public event Action onDeath;

    private PlayerStateMachine _playerController;

    private void Awake()
    {
        _playerController = GetComponent<PlayerStateMachine>();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.name != DeathAreaName)
        {
            return;
        }
        if (_playerController.Online && !_playerController.photonView.IsMine)
        {
            return;
        }
        onDeath?.Invoke();
    }
}
