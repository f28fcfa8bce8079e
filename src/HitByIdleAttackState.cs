/*
 * Root state for a fighter struck by an idle attack. It plays the front-hit animation with the hit
 * sound and effect, holds the fighter in place facing the attacker, and applies hit gravity while
 * airborne. The state ends in two phases: it first waits until the HitFront animation is seen
 * playing, then clears IsIdleHitState and HitLogic.WasHit once it stops, which lets
 * CheckSwitchStates pick Grounded or Falling. On exit, an online owner confirms the hit to the
 * other clients.
 */
using Photon.Pun;
using UnityEngine;

public class HitByIdleAttackState : PlayerBaseState
{
    public HitByIdleAttackState(PlayerStateMachine currentContext, PlayerStateFactory playerStateFactory) : base(currentContext, playerStateFactory)
    {
        _isRootState = true;
        InitializeSubState();
    }

    public override void CheckSwitchStates()
    {
        if (_ctx.CharacterController.isGrounded && !_ctx.IsIdleHitState && _ctx.Trans.HitByIdleToGrounded)
        {
            SwitchState(_factory.Grounded());
        }
        else if (!_ctx.CharacterController.isGrounded && !_ctx.IsIdleHitState)
        {
            SwitchState(_factory.Falling());
        }
    }

    public override void EnterState()
    {
        // Set Player State To Hit
        _ctx.IsHitState = true;

        // Hit Animation Hit-Front
        _ctx.AnimatorTriggerController.PerformHitFront();
        // Reset because the flag lives on the shared context; a leftover true would end the hit on
        // the first frame, before HitFront starts.
        _ctx.IsAnimationStarted = false;
        _ctx.IsIdleHitState = true;

        // Play sound && VFX
        _ctx.AudioManager.PlaySoundEffect(FighterAudioManager.AudioEffects.Hit);
        _ctx.EffectsManager.PlayEffect(FighterEffectsManager.Effects.Hit);
    }
    public override void ExitState()
    {
        _ctx.IsHitState = false;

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
        IsHitPerformed();
        HandleGravity();
        CheckSwitchStates();
    }

    private void SendHitConfirm()
    {
        // Sent only by the owning client and only while WasHit is false, which IsHitPerformed
        // ensures when the animation ends.
        if (_ctx.photonView.IsMine && !_ctx.HitLogic.WasHit)
        {
            _ctx.photonView.RPC("RPC_HitConfirm", RpcTarget.Others);
        }
    }

    void HitMovement()
    {
        // Horizontal motion is zeroed every frame so the fighter does not slide during the hit.
        _ctx.CurrentMovementX = 0;

        // Faces the attacker: a hit towards +x turns the fighter to 270 degrees, one towards -x to 90.
        if (Mathf.Round(_ctx.HitLogic.HitDirection.x) > 0)
        {
            _ctx.transform.rotation = Quaternion.Euler(new Vector3(0f, 270f, 0f));
        }
        else
        {
            _ctx.transform.rotation = Quaternion.Euler(new Vector3(0f, 90f, 0f));
        }
    }


    private void IsHitPerformed()
    {
        if (CharacterControllerUtils.IsPlaying(_ctx.animator, _ctx.AnimatorTriggerController.HitFront))
        {
            _ctx.IsAnimationStarted = true;
        }
        else if (_ctx.IsAnimationStarted)
        {
            _ctx.IsIdleHitState = false;
            _ctx.HitLogic.WasHit = false;
        }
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
