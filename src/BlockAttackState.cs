/// <summary>
/// Root state for holding a block. On entry it flags BlockLogic as blocking and starts the shield
/// sound, a looped shield sound and the shield effect. Each frame it drains stamina, then moves
/// through BlockLogic, then checks for a switch. On exit it clears the blocking and broken-block
/// flags and stops the loop locally and, when online, on the other clients.
/// </summary>
public class BlockAttackState : PlayerBaseState
{
    public BlockAttackState(PlayerStateMachine currentContext, PlayerStateFactory playerStateFactory) : base(currentContext, playerStateFactory)
    {
        _isRootState = true;
        InitializeSubState();
    }

    public override void CheckSwitchStates()
    {
        // Grounded is chosen only when the block is released or stamina is spent, the fighter is
        // grounded, Trans allows it, and the block is not broken. A broken block always leads to
        // stun, whatever the other flags are.
        if ((!_ctx.BlockLogic.IsBlockPressed || _ctx.BlockLogic.Stamina <= 0) && _ctx.CharacterController.isGrounded && _ctx.Trans.BlockToGrounded && !_ctx.BlockLogic.BrokenBlock)
        {
            SwitchState(_factory.Grounded());
        }
        else if (_ctx.BlockLogic.BrokenBlock)
        {
            SwitchState(_factory.StunState());
        }
        else if (!_ctx.CharacterController.isGrounded)
        {
            SwitchState(_factory.Falling());
        }
    }

    public override void EnterState()
    {
        _ctx.BlockLogic.IsBlockAttackState = true;

        // Play sound
        _ctx.AudioManager.PlaySoundEffect(FighterAudioManager.AudioEffects.Shield);
        _ctx.AudioManager.PlaySoundEffect(FighterAudioManager.AudioEffects.ActiveShild, 0, true);
        _ctx.EffectsManager.PlayEffect(FighterEffectsManager.Effects.Shield);
    }

    public override void ExitState()
    {
        _ctx.BlockLogic.IsBlockAttackState = false;
        _ctx.BlockLogic.BrokenBlock = false;
        // Stop sound
        _ctx.AudioManager.DeactivateLoop();

        if (_ctx.Online)
        {
            _ctx.photonView.RPC("RPC_DisactiveLoop", Photon.Pun.RpcTarget.Others);
        }
        
        _ctx.EffectsManager.StopEffect(FighterEffectsManager.Effects.Shield);
    }

    public override void InitializeSubState()
    {
    }

    public override void UpdateState()
    {
        _ctx.BlockLogic.StaminaDegen();
        _ctx.BlockLogic.BlockMovement();
        CheckSwitchStates();
    }
}
