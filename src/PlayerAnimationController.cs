/*
 * Copies the movement controller's walking, running, jumping and double-jumping flags into
 * matching Animator bool parameters every frame.
 */
using UnityEngine;

public class PlayerAnimationController : MonoBehaviour
{
    private PlayerMovementController _playerController;
    private Animator _animator;

    private int _isWalkingHash;
    private int _isRunningHash;
    private int _isJumpingHash;
    private int _isDoubleJumpingHash;

    void Awake()
    {
        _playerController = GetComponent<PlayerMovementController>();
        _animator = GetComponent<Animator>();

        // Hashes are computed once in Awake so each frame's SetBool avoids a string lookup; the
        // strings must match the Animator's parameter names.
        _isWalkingHash = Animator.StringToHash("isWalking");
        _isRunningHash = Animator.StringToHash("isRunning");
        _isJumpingHash = Animator.StringToHash("isJumping");
        _isDoubleJumpingHash = Animator.StringToHash("isDoubleJumping");
    }

    private void handleAnimation()
    {
        // Only writes values; the Animator decides transitions from them.
        _animator.SetBool(_isWalkingHash, _playerController.IsMovementPressed);
        _animator.SetBool(_isRunningHash, _playerController.IsRunningDetected);
        _animator.SetBool(_isJumpingHash, _playerController.IsJumping);
        _animator.SetBool(_isDoubleJumpingHash, _playerController.IsDoubleJumping);
    }

    void Update()
    {
        handleAnimation();
    }
}
