/*
 * Performs the first jump, from the ground or from a fall. Entering sets HasJumped and gives both
 * vertical velocities InitialJumpVelocity times JumpMultiplier, e.g. 10 times 1.2 gives 12. It
 * also plays the dust effect and jump sound and raises IsJumpingState. Each frame it updates
 * gravity, horizontal speed and facing before checking transitions. There is no transition to
 * Falling, so the state lasts until landing, a double jump, a ledge grab, an air attack or a dash.
 */
using UnityEngine;

public class PlayerJumpState: PlayerBaseState
{
    public PlayerJumpState(PlayerStateMachine currentContext, PlayerStateFactory playerStateFactory) : base(currentContext, playerStateFactory) 
    {
        _isRootState = true;
        InitializeSubState();
    }

    public override void CheckSwitchStates()
    {
        if (_ctx.CharacterController.isGrounded && _ctx.Trans.JumpToGrounded)
        {
            SwitchState(_factory.Grounded());
            
        }else if(_ctx.JumpLogic.IsJumpPressed && !_ctx.JumpLogic.RequireNewJumpPress && _ctx.Trans.JumpToDoubleJump)
        {
            // A double jump needs RequireNewJumpPress to be false. EnterState sets that flag while
            // the first press is held, so the button must be pressed again once the flag has been
            // cleared.
            SwitchState(_factory.DoubleJump());
        }else if(_ctx.IsLedgeGrabbed && _ctx.Trans.JumpToClimbing){
            SwitchState(_factory.Climbing());
        }
        else if(_ctx.IsAttackPressed && !_ctx.RequireNewAttackPressed && _ctx.Trans.JumpToAirCombo1Attack){
            SwitchState(_factory.AirCombo1Attack());

        }else if(_ctx.MovementLogic.IsDashPressed && !_ctx.MovementLogic.RequireNewDashPress && _ctx.CurrentMovementX != 0 && _ctx.Trans.JumpToDash) {
            // The dash has the lowest priority and needs a nonzero CurrentMovementX from this
            // frame's HandleMovement.
            SwitchState(_factory.Dash());
        }
        
    }

    public override void EnterState()
    {
        _ctx.JumpLogic.HasJumped = true;
        HandleJump();
        _ctx.EffectsManager.DustJumpVFX.Play();
        _ctx.AudioManager.PlaySoundEffect(FighterAudioManager.AudioEffects.Jump);
        _ctx.IsJumpingState = true;

        if (_ctx.JumpLogic.IsJumpPressed) {
            _ctx.JumpLogic.RequireNewJumpPress = true;
        }
    }

    public override void ExitState()
    {
        _ctx.IsJumpingState = false;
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
        // Air speed is input.x times MovementSpeed times SpeedMultiplier, e.g. -1 times 8 times
        // 1.5 gives -12.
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
            // Facing follows AppliedMovementX, not the raw input, so zero applied X keeps the
            // current rotation.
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
