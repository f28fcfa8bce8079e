/*
 * Root state for a fighter knocked down by a run attack. It pushes the fighter along the hit
 * direction, waits for the knock-down animation and then the rolling stand-up to finish, and only
 * then lets CheckSwitchStates return to Grounded or Falling. While airborne, the fighter can break
 * out early into a double jump once the animator reports that 0.30 has passed and a fresh jump
 * press arrives. EnterState resets the per-hit fields, and exit sends a hit confirm when online.
 */
using UnityEngine;
public class HitByRunAttackState : PlayerBaseState
{
    private bool _isRecovered;

    /// <summary>
    /// 2 for a hit taken while stunned; reset on entry, as the factory hands back the same state.
    /// </summary>
    private int multiplier = 1;
    /// <summary>
    /// Stays true from entry until the stand-up has played and stopped; while it is true, only the
    /// double-jump branch can leave the state.
    /// </summary>
    private bool _isStunned = true;

    public HitByRunAttackState(PlayerStateMachine currentContext, PlayerStateFactory playerStateFactory) : base(currentContext, playerStateFactory)
    {
        _isRootState = true;
        InitializeSubState();
    }

    public override void CheckSwitchStates()
    {
        if (_ctx.CharacterController.isGrounded && !_ctx.IsRunHitState && _ctx.Trans.HitByRunToGrounded && !_isStunned)
        {
            SwitchState(_factory.Grounded());
        }
        else if (!_ctx.CharacterController.isGrounded && !_ctx.IsRunHitState && _ctx.Trans.HitByRunToFalling && !_isStunned)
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
        // Set Player State To Hit
        _ctx.IsHitState = true;

        // Hit Animation Knock-Down-Front
        _ctx.AnimatorTriggerController.PerformKnockDownFront();
        _ctx.IsAnimationStarted = false;
        _ctx.IsRunHitState = true;
        _isRecovered = false;
        _isStunned = true;
        multiplier = 1;

        // Play sound && VFX
        _ctx.AudioManager.PlaySoundEffect(FighterAudioManager.AudioEffects.Hit);
        _ctx.EffectsManager.PlayEffect(FighterEffectsManager.Effects.Hit);
    }
    public override void ExitState()
    {
        if (_ctx.Online)
        {
            SendHitConfirm();
        }

        _ctx.IsHitState = false;
    }

    public override void InitializeSubState()
    {
    }

    public override void UpdateState()
    {
        HitMovement();
        IsHitPerformed();
        IsHitRecovered();
        HandleGravity();
        CheckSwitchStates();
    }


    private void SendHitConfirm()
    {
        if (_ctx.photonView.IsMine && !_ctx.HitLogic.WasHit)
        {
            _ctx.photonView.RPC("RPC_HitConfirm", Photon.Pun.RpcTarget.Others);
        }
    }

    void HitMovement()
    {
        if (CharacterControllerUtils.IsPlaying(_ctx.animator, _ctx.AnimatorTriggerController.StunHit))
        {
            // Once a StunHit frame is seen, the multiplier stays 2 for the rest of this hit, since
            // nothing here sets it back to 1.
            multiplier = 2;
        }

        // Knockback: direction x times HitVelocity, times 2 on a stunned hit, times HitMultiplier.
        _ctx.CurrentMovementX = _ctx.HitLogic.HitDirection.x * _ctx.RunAttackLogic.HitVelocity * multiplier * _ctx.HitLogic.HitMultiplier;

        // Faces the attacker: a push towards +x turns the fighter to 270 degrees, one towards -x to 90.
        if (Mathf.Round(_ctx.HitLogic.HitDirection.x) > 0)
        {
            // A HitDirection.x of 0.4 rounds to 0, so it counts as a -x push and the fighter turns
            // to 90 degrees.
            _ctx.transform.rotation = Quaternion.Euler(new Vector3(0f, 270f, 0f));
        }
        else
        {
            _ctx.transform.rotation = Quaternion.Euler(new Vector3(0f, 90f, 0f));
        }
    }

    private void IsHitPerformed()
    {
        if (CharacterControllerUtils.IsPlaying(_ctx.animator, _ctx.AnimatorTriggerController.KnockDownFront))
        {
            _ctx.IsAnimationStarted = true;
        }
        else if (_ctx.IsAnimationStarted)
        {
            _ctx.IsRunHitState = false;
            _ctx.HitLogic.WasHit = false;
        }
    }

    private void IsHitRecovered()
    {
        if (!_ctx.IsRunHitState)
        {
            // Runs only after the knock-down has ended. While the stand-up plays, this zeroes the
            // horizontal motion that HitMovement set earlier in the same frame, so the push stops.
            if (CharacterControllerUtils.IsPlaying(_ctx.animator, "StandUp_BellyUp_Rolling"))
            {
                UnityEngine.Debug.Log("ISPlaying");
                _ctx.CurrentMovementX = 0;
                _isRecovered = true;
            }
            else if (_isRecovered)
            {
                _isStunned = false;
            }
        }
    }

    private bool HasRecoveredStance()
    {
        if (CharacterControllerUtils.HasTimePassed(_ctx.animator, 0.30f))
        {
            _ctx.HitLogic.WasHit = false;
            return true;
        }
        return false;
    }

    private void HandleGravity()
    {
        if (!_ctx.CharacterController.isGrounded)
        {
            GravityVerlet gravityIntegration = CharacterControllerUtils.HandleGravity(_ctx.CurrentMovementY, _ctx.AppliedMovementY, _ctx.RunAttackLogic.HitGravity);
            _ctx.CurrentMovementY = gravityIntegration.CurrentMovementY;
            _ctx.AppliedMovementY = gravityIntegration.AppliedMovementY;
        }
    }
}
