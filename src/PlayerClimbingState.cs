/// <summary>
/// Holds the player still on a ledge. Entering zeroes both vertical velocities and the horizontal
/// speed, and UpdateState applies no gravity or input, so they stay zero. The only exit is Jump,
/// and unlike the other states' jump checks it does not look at RequireNewJumpPress.
/// </summary>
public class PlayerClimbingState: PlayerBaseState
{
    public PlayerClimbingState(PlayerStateMachine currentContext, PlayerStateFactory playerStateFactory) : base(currentContext, playerStateFactory) 
    { 
        _isRootState = true;
        InitializeSubState();
    }

    public override void CheckSwitchStates()
    {
        //If you are climbing and press the jump button you will jump back
        if (_ctx.JumpLogic.IsJumpPressed && _ctx.Trans.ClimbingToJump)
        {
            SwitchState(_factory.Jump());
        }
    }

    public override void EnterState()
    {
        _ctx.AppliedMovementY = 0;
        _ctx.CurrentMovementY = 0;
        _ctx.CurrentMovementX = 0;
        // PlayerAnimationControllerState copies this flag to the isClimbing animator bool until
        // ExitState clears it.
        _ctx.IsClimbingState = true;
    }

    public override void ExitState()
    {
        _ctx.IsClimbingState = false;
    }

    public override void InitializeSubState()
    {
        
    }

    public override void UpdateState()
    {
        CheckSwitchStates();
    }
}
