/*
 * Performs the second airborne jump. Entering marks HasDoubleJumped and sets both vertical
 * velocities to InitialJumpVelocity times JumpMultiplier. It also plays the dust effect and jump
 * sound and raises IsDoubleJumpingState for the animator. Each frame it updates gravity,
 * horizontal input and facing before checking transitions, so the checks see this frame's values.
 * There is no transition to Falling, so the state lasts until landing, a ledge grab, an air attack
 * or a dash.
 */
using UnityEngine;

public class PlayerDoubleJumpState: PlayerBaseState{
    public PlayerDoubleJumpState(PlayerStateMachine currentContext, PlayerStateFactory playerStateFactory) : base(currentContext, playerStateFactory)
    {
        _isRootState = true;
        InitializeSubState();
    }

    public override void CheckSwitchStates()
    {
        // Branches are tried in order: landing wins over a ledge grab, which wins over an attack,
        // then a dash. Each branch also needs its Trans flag.
        if (_ctx.CharacterController.isGrounded && _ctx.Trans.DoubleJumpToGrounded)
        {   
            SwitchState(_factory.Grounded());
        }else if(_ctx.IsLedgeGrabbed && _ctx.Trans.DoubleJumpToClimbing){
            SwitchState(_factory.Climbing());
        }
        else if(_ctx.IsAttackPressed && !_ctx.RequireNewAttackPressed && _ctx.Trans.DoubleJumpToAirCombo1Attack){
            SwitchState(_factory.AirCombo1Attack());

        }else if(_ctx.MovementLogic.IsDashPressed && !_ctx.MovementLogic.RequireNewDashPress && _ctx.CurrentMovementX != 0 && _ctx.Trans.DoubleJumpToDash) {
            // The dash needs a nonzero CurrentMovementX, which HandleMovement has just set from
            // input this frame.
            SwitchState(_factory.Dash());
        }
    }

    public override void EnterState()
    {

        _ctx.JumpLogic.HasDoubleJumped = true;
        HandleJump();
        _ctx.EffectsManager.DustJumpVFX.Play();
        _ctx.AudioManager.PlaySoundEffect(FighterAudioManager.AudioEffects.Jump);
        _ctx.IsDoubleJumpingState = true;

        // If the button that started this jump is still held, a new press is required, so holding
        // the button cannot trigger another jump.
        if (_ctx.JumpLogic.IsJumpPressed) {
            _ctx.JumpLogic.RequireNewJumpPress = true;
        }
    }

    public override void ExitState()
    {
        _ctx.IsDoubleJumpingState = false;
    }

    public override void InitializeSubState()
    {
        
    }

    public override void UpdateState()
    {
        HandleGravity();
        HandleMovement();
        HandleRotation();
        CheckSwitchStates();
    }
    private void HandleMovement()
    {
        _ctx.CurrentMovementX = _ctx.MovementLogic.CurrentMovementInput.x * _ctx.MovementLogic.MovementSpeed * _ctx.MovementLogic.SpeedMultiplier;
    }

    private void HandleJump()
    {
        _ctx.CurrentMovementY = _ctx.JumpLogic.InitialJumpVelocity * _ctx.JumpLogic.JumpMultiplier;
        _ctx.AppliedMovementY = _ctx.JumpLogic.InitialJumpVelocity * _ctx.JumpLogic.JumpMultiplier;
    }

    private void HandleGravity()
    {
        GravityVerlet normalGravity = CharacterControllerUtils.HandleGravity(_ctx.CurrentMovementY, 
                                                                            _ctx.AppliedMovementY, 
                                                                            _ctx.JumpLogic.JumpGravity, 
                                                                            _ctx.JumpLogic.IsJumpPressed);
        
        _ctx.CurrentMovementY = normalGravity.CurrentMovementY;
        _ctx.AppliedMovementY = normalGravity.AppliedMovementY;
    }

    private void HandleRotation()
    {
        if (_ctx.MovementLogic.IsMovementPressed)
        {
            // The player faces 270 degrees for negative applied X and 90 degrees for positive.
            // Zero applied X, or no movement input, keeps the current rotation.
            if (_ctx.AppliedMovementX < 0)
            {
                _ctx.transform.rotation = Quaternion.Euler(new Vector3(0, 270, 0));
                
            }
            else if (_ctx.AppliedMovementX > 0)
            {
                _ctx.transform.rotation = Quaternion.Euler(new Vector3(0, 90, 0));
            }
        }
    }
}
