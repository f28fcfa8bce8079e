/// <summary>
/// Substate of Grounded for standing still. It zeroes CurrentMovementX every frame and raises
/// IsIdleState, which PlayerAnimationControllerState copies to the isIdle animator bool.
/// </summary>
public class PlayerIdleState: PlayerBaseState
{
    public PlayerIdleState(PlayerStateMachine currentContext, PlayerStateFactory playerStateFactory) : base(currentContext, playerStateFactory) 
    {
        _isRootState = false;
    }

    public override void CheckSwitchStates()
    {
        // Run is checked before Walk, so with movement pressed, running detection alone picks
        // between them.
        if (_ctx.MovementLogic.IsMovementPressed && _ctx.MovementLogic.IsRunningDetected && _ctx.Trans.IdleToRun)
        {
            SwitchState(_factory.Run());
            
        }else if (_ctx.MovementLogic.IsMovementPressed && !_ctx.MovementLogic.IsRunningDetected && _ctx.Trans.IdleToWalk)
        {
            SwitchState(_factory.Walk());
        }
    }

    public override void EnterState()
    {
        
        _ctx.IsIdleState = true;
    }

    public override void ExitState()
    {
        _ctx.IsIdleState = false;
    }

    public override void InitializeSubState()
    {
        
    }

    public override void UpdateState()
    {
        _ctx.CurrentMovementX = 0;
        CheckSwitchStates();
    }
    
}
