/*
 * Runs a timed horizontal dash as a root state. Each frame it integrates gravity, counts DashTime
 * down by the frame time while setting the dash speed from the input direction, and then checks
 * transitions. It hands off to Grounded or Falling only after DashTime has run out. Leaving after
 * expiry refills DashTime from StartDashTime and requires a fresh dash press.
 */
using UnityEngine;

public class PlayerDashState: PlayerBaseState 
{
    public PlayerDashState(PlayerStateMachine currentContext, PlayerStateFactory playerStateFactory) : base(currentContext, playerStateFactory)
    {
        _isRootState = true;
        InitializeSubState();
    }

    public override void CheckSwitchStates()
    {
        // No exit is taken while DashTime is still positive. After expiry, if neither transition
        // flag allows a switch, the player stays here with the last dash speed.
        if (_ctx.MovementLogic.DashTime <= 0)
        {
            if (_ctx.CharacterController.isGrounded && _ctx.Trans.DashToGrounded)
            {
                SwitchState(_factory.Grounded());

            }
            else if (_ctx.Trans.DashToFalling)
            {
                SwitchState(_factory.Falling());
            }
            
        }
    }

    public override void EnterState()
    {
        _ctx.IsDashState = true;
        
    }

    public override void ExitState()
    {
        // The refill happens only after expiry, so leaving early keeps whatever DashTime remained.
        if (_ctx.MovementLogic.DashTime <= 0)
        {
            _ctx.MovementLogic.DashTime = _ctx.MovementLogic.StartDashTime;
            _ctx.MovementLogic.RequireNewDashPress = true;


        }
        _ctx.IsDashState = false;
    }

    public override void InitializeSubState()
    {
        
    }

    public override void UpdateState()
    {
        
        HandleGravity();
        handleDash();
        CheckSwitchStates();
        
    }

    private void handleDash()
    {
        if (_ctx.MovementLogic.DashTime > 0)
        {
            _ctx.MovementLogic.DashTime -= Time.deltaTime;
            Vector3 motionInput = _ctx.MovementLogic.CurrentMovementInput;

            // The speed is twice InitialJumpVelocity in the input's sign, e.g. 6 gives 12 or -12.
            // Zero input leaves the previous CurrentMovementX unchanged.
            if (motionInput.x > 0)
            {
                _ctx.CurrentMovementX = _ctx.JumpLogic.InitialJumpVelocity * 2;
            }
            else if (motionInput.x < 0)
            {
                _ctx.CurrentMovementX = -_ctx.JumpLogic.InitialJumpVelocity * 2;
            }
        }
    }

    private void HandleGravity()
    {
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
