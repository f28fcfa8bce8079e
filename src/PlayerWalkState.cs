/// <summary>
/// Substate of Grounded for walking. It sets horizontal speed each frame and raises IsWalkState for
/// the animator until it exits.
/// </summary>
public class PlayerWalkState: PlayerBaseState
{
    public PlayerWalkState(PlayerStateMachine currentContext, PlayerStateFactory playerStateFactory) : base(currentContext, playerStateFactory) 
    { 
        _isRootState = false;
    }

    public override void CheckSwitchStates()
    {
        // Idle is checked first, so releasing movement always ends walking.
        if (!_ctx.MovementLogic.IsMovementPressed && _ctx.Trans.WalkToIdle)
        {
            SwitchState(_factory.Idle());
            
        }else if (_ctx.MovementLogic.IsMovementPressed && _ctx.MovementLogic.IsRunningDetected && _ctx.Trans.WalkToRun)
        {
            SwitchState(_factory.Run());
        }
    }

    public override void EnterState()
    {
        _ctx.IsWalkState = true;
    }

    public override void ExitState()
    {
        _ctx.IsWalkState = false;
    }

    public override void InitializeSubState()
    {
        
    }

    public override void UpdateState()
    {
        // Walking runs at half speed: input 1, MovementSpeed 8 and SpeedMultiplier 1 give 4.
        _ctx.CurrentMovementX = _ctx.MovementLogic.CurrentMovementInput.x * _ctx.MovementLogic.MovementSpeed / 2 * _ctx.MovementLogic.SpeedMultiplier;
        CheckSwitchStates();
    }
}
