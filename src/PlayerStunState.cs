using UnityEngine;

/// <summary>
/// Represents the state where the player is stunned and unable to perform actions.
/// </summary>
public class PlayerStunState: PlayerBaseState {
    private bool StunnedOneFrame = false;

    /// <summary>
    /// Initializes a new instance of the <see cref="PlayerStunState"/> class.
    /// </summary>
    /// <param name="currentContext">The current state machine context.</param>
    /// <param name="playerStateFactory">The state factory.</param>
    public PlayerStunState(PlayerStateMachine currentContext, PlayerStateFactory playerStateFactory) : base(currentContext, playerStateFactory) {
        _isRootState = true;
        InitializeSubState();
    }

    /// <summary>
    /// Checks for state transitions based on the player's conditions.
    /// </summary>
    public override void CheckSwitchStates() {
        // Both branches wait for IsStunHitState to clear, so the state holds until IsStunPerformed
        // has seen the stand-up clip finish.
        if (_ctx.CharacterController.isGrounded && !_ctx.IsStunHitState) {
            SwitchState(_factory.Grounded());
        } else if (!_ctx.CharacterController.isGrounded && !_ctx.IsStunHitState) {
            SwitchState(_factory.Falling());
        }
    }

    /// <summary>
    /// Called when the state is entered.
    /// </summary>
    public override void EnterState() 
    {
        _ctx.EffectsManager.PlayEffect(FighterEffectsManager.Effects.Stun);
        _ctx.AnimatorTriggerController.PerformStunHit();
        // Reset so the stand-up check has to see the clip start again for this stun.
        _ctx.IsAnimationStarted = false;
        _ctx.IsStunHitState = true;

        // Horizontal motion is zeroed on entry so the stunned fighter does not keep sliding with
        // its last speed.
        _ctx.CurrentMovementX = 0;
        _ctx.AppliedMovementX = 0;
        _ctx.CharacterController.Move(Vector3.zero);


    }

    /// <summary>
    /// Called when the state is exited.
    /// </summary>
    public override void ExitState() 
    { 
        _ctx.EffectsManager.StopEffect(FighterEffectsManager.Effects.Stun);
    }

    /// <summary>
    /// Initializes any sub-states for this state.
    /// </summary>
    public override void InitializeSubState() {
    }

    /// <summary>
    /// Updates the state logic every frame.
    /// </summary>
    public override void UpdateState() {
        IsStunPerformed();
        HandleGravity();
        CheckSwitchStates();
    }

    private void IsStunPerformed() 
    {
        // The stun ends only after the stand-up clip has been seen playing and has then stopped,
        // so a frame before the clip starts cannot clear the stun early.
        bool isPlaying = CharacterControllerUtils.IsPlaying(_ctx.animator, "StandUp_BellyUp");
        Debug.Log(isPlaying);
        if (isPlaying) { _ctx.IsAnimationStarted = true; }
        else if(_ctx.IsAnimationStarted)
        {
            // Clearing this flag is what lets CheckSwitchStates leave the stun on the same frame.
            _ctx.IsStunHitState = false;
            _ctx.HitLogic.WasHit = false;
        }
    }

    /// <summary>
    /// Handles gravity calculations while the player is stunned.
    /// </summary>
    private void HandleGravity() {
        // Gravity still runs while stunned, so a fighter stunned in the air keeps falling.
        GravityVerlet normalGravity = CharacterControllerUtils.HandleGravity(
            _ctx.CurrentMovementY,
            _ctx.AppliedMovementY,
            _ctx.JumpLogic.JumpGravity,
            _ctx.JumpLogic.IsJumpPressed
        );

        _ctx.CurrentMovementY = normalGravity.CurrentMovementY;
        _ctx.AppliedMovementY = normalGravity.AppliedMovementY;
    }
}
