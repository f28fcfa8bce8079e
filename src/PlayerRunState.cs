/*
 * Drives the player's running state: it flags the context as running while active, sets horizontal
 * movement from input each update, then checks whether to switch to idle or walk.
 */
using UnityEngine;

public class PlayerRunState: PlayerBaseState
{
    public PlayerRunState(PlayerStateMachine currentContext, PlayerStateFactory playerStateFactory)
    : base(currentContext, playerStateFactory) {}
    public override void CheckSwitchStates()
    {
        // Both exits require that running is no longer detected and that the matching transition
        // flag is set; whether movement is pressed decides between idle and walk.
        if (!_ctx.MovementLogic.IsMovementPressed && !_ctx.MovementLogic.IsRunningDetected && _ctx.Trans.RunToIdle == true)
        {
            SwitchState(_factory.Idle());
        }
        else if (_ctx.MovementLogic.IsMovementPressed && !_ctx.MovementLogic.IsRunningDetected && _ctx.Trans.RunToWalk == true)
        {
            SwitchState(_factory.Walk());   
        }
    }
    public override void EnterState()
    {
        _ctx.IsRunState = true;
    }

    public override void ExitState()
    {
        _ctx.IsRunState = false;
    }
    public override void InitializeSubState()
    {
    
    }
    public override void UpdateState()
    {
        // For example, input x of 1, speed 5 and multiplier 2 give 10.
        _ctx.CurrentMovementX = _ctx.MovementLogic.CurrentMovementInput.x * _ctx.MovementLogic.MovementSpeed * _ctx.MovementLogic.SpeedMultiplier;
        CheckSwitchStates();
    }
}
