using Photon.Pun;
using UnityEngine;

/// <summary>
/// Handles animations for the player by controlling the Animator.
/// </summary>
public class PlayerAnimationControllerState : MonoBehaviourPun
{
    // References
    private PlayerStateMachine _playerStateMachine;
    private Animator _animator;

    // Update flow
    private Flow _flow;

    // Animation hashes
    private int _isIdleHash;
    private int _isWalkingHash;
    private int _isRunningHash;
    private int _isJumpingHash;
    private int _isDoubleJumpingHash;
    private int _isDashingHash;
    private int _isClimbingHash;
    private int _isFallingHash;
    private int _isRunAttackHash;
    private int _isBlockAttackHash;

    private delegate void Flow();

    /// <summary>
    /// Initializes components and animation hashes on Awake.
    /// </summary>
    private void Awake()
    {
        // Get the playerStateMachine and animator components
        _playerStateMachine = GetComponent<PlayerStateMachine>();
        _animator = GetComponent<Animator>();

        // Initialize animation hashes
        _isIdleHash = Animator.StringToHash("isIdle");
        _isWalkingHash = Animator.StringToHash("isWalking");
        _isRunningHash = Animator.StringToHash("isRunning");
        _isJumpingHash = Animator.StringToHash("isJumping");
        _isDoubleJumpingHash = Animator.StringToHash("isDoubleJumping");
        _isDashingHash = Animator.StringToHash("isDashing");
        _isClimbingHash = Animator.StringToHash("isClimbing");
        _isFallingHash = Animator.StringToHash("isFalling");
        _isRunAttackHash = Animator.StringToHash("isRunAttack");
        _isBlockAttackHash = Animator.StringToHash("isBlockAttack");

        // Set the update function based on network status
        if (_playerStateMachine.Online) { _flow = OnlineUpdate; }
        else { _flow = OfflineUpdate; }
    }

    /// <summary>
    /// Handles movement animations based on the player's state.
    /// </summary>
    private void handleMovementAnimation()
    {
        // Update animation parameters based on player's current state
        _animator.SetBool(_isIdleHash, _playerStateMachine.IsIdleState);
        _animator.SetBool(_isWalkingHash, _playerStateMachine.IsWalkState);
        _animator.SetBool(_isRunningHash, _playerStateMachine.IsRunState);
        _animator.SetBool(_isJumpingHash, _playerStateMachine.IsJumpingState);
        _animator.SetBool(_isDoubleJumpingHash, _playerStateMachine.IsDoubleJumpingState);
        _animator.SetBool(_isDashingHash, _playerStateMachine.IsDashState);
        _animator.SetBool(_isClimbingHash, _playerStateMachine.IsClimbingState);
        _animator.SetBool(_isFallingHash, _playerStateMachine.IsFallingState);
        // The run attack hash is set in Awake but not written here; the run attack runs through a
        // trigger in the trigger controller.
        _animator.SetBool(_isBlockAttackHash, _playerStateMachine.BlockLogic.IsBlockAttackState);
    }

    /// <summary>
    /// Update called once per frame.
    /// </summary>
    private void Update()
    {
        // Runs whichever update path Awake chose.
        _flow();
    }

    /// <summary>
    /// Updates animation for online players.
    /// </summary>
    private void OnlineUpdate()
    {
        // Handle animations for the local player
        if (_playerStateMachine.photonView.IsMine)
        {
            handleMovementAnimation();
        }
    }

    /// <summary>
    /// Updates animation for offline players.
    /// </summary>
    private void OfflineUpdate()
    {
        handleMovementAnimation();
    }
}
