/*
 * Root state for standing on the ground. When it is built, it picks an Idle, Walk or Run substate
 * from input. Entering clears HasJumped, HasDoubleJumped and AttackInputCounter and pins both
 * vertical velocities to GroundedGravity. Each frame it only updates facing and checks
 * transitions, and leaves horizontal speed to the substate.
 */
using UnityEngine;

public class PlayerGroundedState : PlayerBaseState
{
    public PlayerGroundedState(PlayerStateMachine currentContext, PlayerStateFactory playerStateFactory) : base(currentContext, playerStateFactory)
    {
        _isRootState = true;
        InitializeSubState();
    }

    /// <summary>
    /// Transitions are tried top to bottom: a jump beats walking off an edge, which beats a dash,
    /// then the attacks, then blocking. Each one needs its Trans flag.
    /// </summary>
    public override void CheckSwitchStates()
    {
        if (_ctx.JumpLogic.IsJumpPressed && !_ctx.JumpLogic.RequireNewJumpPress && _ctx.Trans.GroundedToJump)
        {
            SwitchState(_factory.Jump());
            
        }else if (!_ctx.CharacterController.isGrounded && _ctx.Trans.GroundedToFalling)
        {
            SwitchState(_factory.Falling());
           
        }
        else if (_ctx.MovementLogic.IsDashPressed && !_ctx.MovementLogic.RequireNewDashPress && _ctx.CurrentMovementX != 0 && _ctx.Trans.GroundedToDash)
        {
            SwitchState(_factory.Dash());
        }
        else if(_ctx.IsAttackPressed && !_ctx.RequireNewAttackPressed && MaxHorizontalMovement() && _ctx.Trans.GroundedToRunAttack){
            // The attack depends on the stick. Horizontal above 0.9 gives a run attack and
            // horizontal of exactly zero gives the idle combo. Only otherwise does vertical above
            // 0.9 give an uppercut, so x 0 with y 0.95 picks the idle combo, while x 0.5 with y
            // 0.95 picks the uppercut.
            SwitchState(_factory.RunAttack());
        }else if(_ctx.IsAttackPressed && NoHorizontalMovement() && !_ctx.RequireNewAttackPressed && _ctx.Trans.GroundedToIdleComboAttack1){
            SwitchState(_factory.IdleCombo1Attack());
        }
        else if(_ctx.IsAttackPressed && MaxVerticalMovement() && !_ctx.RequireNewAttackPressed && _ctx.Trans.GroundedToUppercutAttack){
            SwitchState(_factory.UppercutAttack());
        }
        else if(_ctx.BlockLogic.IsBlockPressed && _ctx.BlockLogic.Stamina >= _ctx.BlockLogic.MinStanceStamina && _ctx.Trans.GroundedToBlockAttack)
        {
            // Blocking also needs Stamina at or above MinStanceStamina.
            SwitchState(_factory.BlockAttack());
        }

    }

    public override void EnterState()
    {
        _ctx.JumpLogic.HasJumped = false;
        _ctx.JumpLogic.HasDoubleJumped = false;
        _ctx.AttackInputCounter = 0;
        _ctx.CurrentMovementY = _ctx.GroundedGravity;
        _ctx.AppliedMovementY = _ctx.GroundedGravity;
        
    }

    public override void ExitState()
    {
        
    }

    public override void InitializeSubState()
    {
        // With movement pressed, running detection alone decides between Walk and Run.
        if(!_ctx.MovementLogic.IsMovementPressed)
        {
            SetSubState(_factory.Idle());
        }
        else if(_ctx.MovementLogic.IsMovementPressed && !_ctx.MovementLogic.IsRunningDetected)
        {
            SetSubState(_factory.Walk());
        }
        else if(_ctx.MovementLogic.IsMovementPressed && _ctx.MovementLogic.IsRunningDetected)
        {
            SetSubState(_factory.Run());
        }
    }

    public override void UpdateState()
    {
        HandleRotation();
        CheckSwitchStates();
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

    private bool MaxHorizontalMovement(){
        return Mathf.Abs(_ctx.MovementLogic.CurrentMovementInput.x) > 0.9f;
    }

    private bool NoHorizontalMovement(){
        return _ctx.MovementLogic.CurrentMovementInput.x == 0;
    }

    private bool MaxVerticalMovement(){
        return _ctx.MovementLogic.CurrentMovementInput.y > 0.9f;
    }

    
}
