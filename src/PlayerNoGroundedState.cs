/*
 * Root air state that takes Jump as its substate when a fresh jump press is waiting, or Falling
 * when off the ground. On contact it returns to Grounded without any Trans flag. Unlike the other
 * states, it checks transitions before updating horizontal speed and its own gravity.
 */
using UnityEngine;

public class PlayerNoGroundedState: PlayerBaseState
{

     public PlayerNoGroundedState(PlayerStateMachine currentContext, PlayerStateFactory playerStateFactory) : base(currentContext, playerStateFactory) 
     { 
        _isRootState = true;
        InitializeSubState();
     }

    public override void CheckSwitchStates()
    {
        if (_ctx.CharacterController.isGrounded)
        {
            SwitchState(_factory.Grounded());
            
        }
    }

    public override void EnterState()
    {

    }

    public override void ExitState()
    {
    }

    public override void InitializeSubState()
    {
       
        if(_ctx.JumpLogic.IsJumpPressed && !_ctx.JumpLogic.RequireNewJumpPress )
        {
            SetSubState(_factory.Jump());
        }else if(!_ctx.CharacterController.isGrounded){
            SetSubState(_factory.Falling());
        }
    }

    public override void UpdateState()
    {
        CheckSwitchStates();

        
        _ctx.CurrentMovementX = _ctx.MovementLogic.CurrentMovementInput.x * _ctx.MovementLogic.MovementSpeed;

        HandleGravity();
    }

    private void HandleGravity()
    {
        // Falling doubles gravity and limits the applied speed to no lower than -50. With
        // JumpGravity -20 and a 0.02 s frame, Y 0 becomes -0.8 and the applied speed is -0.4.
        // While rising with jump held, gravity is not doubled and the applied speed is the average
        // of old and new, e.g. 5 becomes 4.6 with 4.8 applied.
        bool isFalling = _ctx.CurrentMovementY <= 0.0f || !_ctx.JumpLogic.IsJumpPressed;
        float fallMultiplier = 2.0f;

        if (isFalling)
        {
            float previousYVelocity = _ctx.CurrentMovementY;
            _ctx.CurrentMovementY = _ctx.CurrentMovementY + (_ctx.JumpLogic.JumpGravity * fallMultiplier * Time.deltaTime);
            _ctx.AppliedMovementY = Mathf.Max((previousYVelocity + _ctx.CurrentMovementY) * 0.5f, -50.0f);
        }
        else
        {
            float previousYVelocity = _ctx.CurrentMovementY;
            _ctx.CurrentMovementY = _ctx.CurrentMovementY + (_ctx.JumpLogic.JumpGravity * Time.deltaTime);
            _ctx.AppliedMovementY = (previousYVelocity + _ctx.CurrentMovementY) * 0.5f;
        }
    }
}
