/*
 * Root state for a fighter launched by an uppercut. On entry it sets an upward velocity once; then
 * each frame it drifts sideways only while airborne and integrates the fall with the uppercut
 * gravity. It waits for the StandUp_BellyUp animation to start and end before clearing
 * IsUppercutHitState and WasHit, which opens the Grounded and Falling exits. An airborne double
 * jump is allowed once the animator reports that 0.5 has passed. Exit zeroes horizontal motion
 * and, when online, confirms the hit.
 */
using Photon.Pun;
using UnityEngine;

public class HitByUppercutAttackState : PlayerBaseState
{
    private int multiplier = 1;

    public HitByUppercutAttackState(PlayerStateMachine currentContext, PlayerStateFactory playerStateFactory) : base(currentContext, playerStateFactory)
    {
        _isRootState = true;
        InitializeSubState();
    }

    public override void CheckSwitchStates()
    {
        if (_ctx.CharacterController.isGrounded && !_ctx.IsUppercutHitState && _ctx.Trans.HitByUppercutToGrounded)
        {
            SwitchState(_factory.Grounded());
        }
        else if (!_ctx.CharacterController.isGrounded && !_ctx.IsUppercutHitState && _ctx.Trans.HitByUppercutToFalling)
        {
            SwitchState(_factory.Falling());
        } 
        else if (!_ctx.CharacterController.isGrounded && HasRecoveredStance() && _ctx.JumpLogic.IsJumpPressed && !_ctx.JumpLogic.RequireNewJumpPress)
        {
            SwitchState(_factory.DoubleJump());
        }
    }

    public override void EnterState()
    {
        // Hit Animation Knock-Down-High
        _ctx.IsHitState = true;
        _ctx.AnimatorTriggerController.PerformKnockDownHigh();
        // Called on entry so the launch happens once per hit; afterwards UpdateState only lets
        // gravity act on it.
        HandleJump();
        _ctx.IsAnimationStarted = false;
        _ctx.IsUppercutHitState = true;

        // Play sound && VFX
        _ctx.AudioManager.PlaySoundEffect(FighterAudioManager.AudioEffects.Hit);
        _ctx.EffectsManager.PlayEffect(FighterEffectsManager.Effects.Hit);
    }

    public override void ExitState()
    {
        _ctx.IsHitState = false;
        // Zeroed so the drift from HitMovement does not carry into the next state.
        _ctx.CurrentMovementX = 0;
        if (_ctx.Online)
        {
            SendHitConfirm();
        }
    }

    public override void InitializeSubState()
    {
    }

    public override void UpdateState()
    {
        HitMovement();
        HandleGravity();
        IsHitUppercutPerformed();
        CheckSwitchStates();
    }

    private void SendHitConfirm()
    {
        if (_ctx.photonView.IsMine && !_ctx.HitLogic.WasHit)
        {
            _ctx.photonView.RPC("RPC_HitConfirm", RpcTarget.Others);
        }
    }

    private bool HasRecoveredStance()
    {
        if (CharacterControllerUtils.HasTimePassed(_ctx.animator, 0.5f))
        {
            _ctx.HitLogic.WasHit = false;
            return true;
        }
        return false;
    }

    private void IsHitUppercutPerformed()
    {
        if (CharacterControllerUtils.IsPlaying(_ctx.animator, "StandUp_BellyUp"))
        {
            _ctx.IsAnimationStarted = true;
        }
        else if (_ctx.IsAnimationStarted)
        {
            _ctx.IsUppercutHitState = false;
            _ctx.HitLogic.WasHit = false;
        }
    }

    private void HandleJump()
    {
        // Reset here so a stunned value from an earlier entry does not carry over.
        multiplier = 1;
        if (CharacterControllerUtils.IsPlaying(_ctx.animator, _ctx.AnimatorTriggerController.StunHit))
        {
            multiplier = 2;
        }
        // With a stunned target the launch is doubled, then scaled by HitMultiplier.
        _ctx.CurrentMovementY = _ctx.UppercutAttackLogic.UppercutAttackVelocity * multiplier * _ctx.HitLogic.HitMultiplier;
        // Applied Y gets the same value so the first gravity step starts from the launch speed.
        // For example, a velocity of 10, a stunned target and a HitMultiplier of 1.5 give 10 * 2 *
        // 1.5 = 30.
        _ctx.AppliedMovementY = _ctx.UppercutAttackLogic.UppercutAttackVelocity * multiplier * _ctx.HitLogic.HitMultiplier;
    }

    private void HandleGravity()
    {
        // Unlike in the other hit states, gravity here runs even when the fighter is grounded.
        GravityVerlet gravityIntegration = CharacterControllerUtils.HandleGravity(_ctx.CurrentMovementY, _ctx.AppliedMovementY, _ctx.UppercutAttackLogic.UppercutAttackGravity);
        _ctx.CurrentMovementY = gravityIntegration.CurrentMovementY;
        _ctx.AppliedMovementY = gravityIntegration.AppliedMovementY;
    }

    private void HitMovement()
    {
        if (!_ctx.CharacterController.isGrounded)
        {
            // A fixed sideways drift of twice the hit direction, so a HitDirection.x of -1 gives
            // -2; on the ground the drift is zeroed.
            _ctx.CurrentMovementX = _ctx.HitLogic.HitDirection.x * 2;
        }
        else
        {
            _ctx.CurrentMovementX = 0;
        }
    }
}
