/*
 * Handles the airborne phase when the player is not in a jump state. Each frame it updates
 * gravity, horizontal speed from input and facing, then checks transitions. The jump flags decide
 * what a press does. With neither HasJumped nor HasDoubleJumped set, e.g. after walking off an
 * edge, a press starts a first Jump. With only HasJumped set, it starts a DoubleJump. Once
 * HasDoubleJumped is set, a press does nothing.
 */
using UnityEngine;

public class PlayerFallingState: PlayerBaseState
{
    public PlayerFallingState(PlayerStateMachine currentContext, PlayerStateFactory playerStateFactory) : base(currentContext, playerStateFactory)
    {
        _isRootState = true;
        InitializeSubState();
    }
    public override void CheckSwitchStates()
    {
        if (_ctx.JumpLogic.IsJumpPressed && !_ctx.JumpLogic.RequireNewJumpPress && 
            !_ctx.JumpLogic.HasJumped && !_ctx.JumpLogic.HasDoubleJumped && _ctx.Trans.FallingToJump)
        {
            SwitchState(_factory.Jump());
        }
        else if (_ctx.JumpLogic.IsJumpPressed && !_ctx.JumpLogic.RequireNewJumpPress && 
            _ctx.JumpLogic.HasJumped && !_ctx.JumpLogic.HasDoubleJumped && _ctx.Trans.FallingToDoubleJump)
        {
            SwitchState(_factory.DoubleJump());
        }
        else if (_ctx.CharacterController.isGrounded && _ctx.Trans.FallingToGrounded)
        {
            // Landing is considered only after both jump branches, so a fresh jump press wins over
            // touching the ground in the same frame.
            SwitchState(_factory.Grounded());
        }else if(_ctx.IsLedgeGrabbed && _ctx.Trans.FallingToClimbing){
            SwitchState(_factory.Climbing());
        }
        else if(_ctx.IsAttackPressed && !_ctx.RequireNewAttackPressed && _ctx.Trans.FallingToAirAttack && 
            !CheckLastState(typeof(PlayerAirAttack_Combo1_State)))
        {
            // Reached only when CheckLastState does not report PlayerAirAttack_Combo1_State as the
            // previous state.
            SwitchState(_factory.AirCombo1Attack());
        }
    }

    public override void EnterState()
    {
        _ctx.IsFallingState = true;
    }

    public override void ExitState()
    {
        _ctx.IsFallingState = false;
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
        // Unlike Jump and DoubleJump, this speed leaves out SpeedMultiplier, so it is input.x
        // times MovementSpeed, e.g. 0.5 times 8 gives 4.
        _ctx.CurrentMovementX = _ctx.MovementLogic.CurrentMovementInput.x * _ctx.MovementLogic.MovementSpeed;
    }

    private void HandleRotation()
    {
        if (_ctx.MovementLogic.IsMovementPressed)
        {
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

    private void HandleGravity()
    {
        GravityVerlet normalGravity = CharacterControllerUtils.HandleGravity(_ctx.CurrentMovementY, 
                                                                            _ctx.AppliedMovementY, 
                                                                            _ctx.JumpLogic.JumpGravity, 
                                                                            _ctx.JumpLogic.IsJumpPressed);
        
        _ctx.CurrentMovementY = normalGravity.CurrentMovementY;
        _ctx.AppliedMovementY = normalGravity.AppliedMovementY;
    }
    
}
