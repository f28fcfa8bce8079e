/*
 * Runs the first ground combo hit. Entry sets the idle-attack flag and fires the animation. Each
 * frame then keeps the character still on X, tracks the clip, probes the right arm for a hit and
 * checks for an exit. AttackInputCounter on the shared _ctx decides whether the chain continues to
 * combo 2 or ends in Grounded or Falling. The held-input check runs on exit.
 */
using UnityEngine;

public class PlayerIdleAttack_Combo1_State : PlayerBaseState
{
    public PlayerIdleAttack_Combo1_State(
        PlayerStateMachine currentContext,
        PlayerStateFactory playerStateFactory
    )
        : base(currentContext, playerStateFactory)
    {
        _isRootState = true;
        InitializeSubState();
    }

    public override void CheckSwitchStates()
    {
        // The combo branch returns early so it wins over the ending branches. Once the clip has
        // ended, a counter of 2 passes (2 > 1) and leads to combo 2, while a counter of 1 falls
        // through.
        if (
            _ctx.AttackInputCounter > 1
            && !_ctx.IsIdleAttackState
            && _ctx.Trans.IdleCombo1ToIdleCombo2
        )
        {
            SwitchState(_factory.IdleCombo2Attack());
            return;
        }

        // Ending branches: grounded picks Grounded and airborne picks Falling, and both are gated
        // by IdleCombo1ToGrounded.
        if (
            _ctx.CharacterController.isGrounded
            && !_ctx.IsIdleAttackState
            && _ctx.Trans.IdleCombo1ToGrounded
        )
        {
            SwitchState(_factory.Grounded());
        }
        else if (
            !_ctx.CharacterController.isGrounded
            && !_ctx.IsIdleAttackState
            && _ctx.Trans.IdleCombo1ToGrounded
        )
        {
            SwitchState(_factory.Falling());
        }
    }

    public override void EnterState()
    {
        _ctx.IsIdleAttackState = true;
        // Reset so the performed check needs this clip to start before the flag can clear.
        _ctx.IsAnimationStarted = false;
        _ctx.AnimatorTriggerController.PerformFrontAttackCombo1();
        _ctx.AudioManager.PlaySoundEffect(
            FighterAudioManager.AudioEffects.Attack,
            0,
            false
        );
    }

    /// <summary>
    /// Checked on exit, so an attack input still down when this hit ends sets
    /// RequireNewAttackPressed.
    /// </summary>
    public override void ExitState()
    {
        SetAttackPressed();
    }

    public override void InitializeSubState() { }

    public override void UpdateState()
    {
        AttackMovement();
        IsIdleAttackPerformed();
        AttackCollision();
        CheckSwitchStates();
    }

    /// <summary>
    /// The flag clears only after the clip was seen playing and then stops, so the frames before
    /// the animator enters it do not end the hit.
    /// </summary>
    private void IsIdleAttackPerformed()
    {
        if (
            CharacterControllerUtils.IsPlaying(
                _ctx.animator,
                _ctx.AnimatorTriggerController.FrontAttackCombo1
            )
        )
        {
            _ctx.IsAnimationStarted = true;
        }
        else if (_ctx.IsAnimationStarted)
        {
            _ctx.IsIdleAttackState = false;
        }
    }

    public void SetAttackPressed()
    {
        if (_ctx.IsAttackPressed)
        {
            _ctx.RequireNewAttackPressed = true;
        }
    }

    private void AttackCollision()
    {
        // Probes around the right arm point within AttackRange on EnemyLayers. Deactivating that
        // point on a hit makes later frames skip the probe result, giving one hit while it stays
        // off.
        _ctx.HitEnemies = Physics.OverlapSphere(
            _ctx.rightArmAttackPoint.position,
            _ctx.AttackRange,
            _ctx.EnemyLayers
        );
        if (
            _ctx.HitEnemies.Length != 0
            && _ctx.rightArmAttackPoint.gameObject.activeInHierarchy
        )
        {
            foreach (Collider collider in _ctx.HitEnemies)
            {
                // A collider whose GameObject shares this fighter's name is skipped; only the
                // first other one is hit.
                if (collider.gameObject.name != _ctx.gameObject.name)
                {
                    _ctx.rightArmAttackPoint.gameObject.SetActive(false);

                    // Filled only when empty, so the first opponent found stays in EnemyController
                    // for later hits.
                    if (_ctx.EnemyController == null)
                    {
                        _ctx.EnemyController =
                            collider.GetComponent<PlayerStateMachine>();
                    }

                    AttackEnemy();
                    break;
                }
            }
        }
    }

    private void AttackEnemy()
    {
        if (_ctx.EnemyController.SpecialAbilities.IsInvulnerable)
        {
            return;
        }

        PlayerStateFactory enemyFactory = _ctx.EnemyController.States;
        PlayerBaseState enemyState = _ctx.EnemyController.CurrentState;

        // A blocking opponent loses stamina by this hit's damage instead of endurance. Online this
        // is sent by RPC to the others only, offline it is applied locally.
        if (
            CharacterControllerUtils.IsPlaying(
                _ctx.EnemyController.animator,
                _ctx.EnemyController.AnimatorTriggerController.BlockAttack
            )
        )
        {
            if (_ctx.Online)
            {
                _ctx.EnemyController.photonView.RPC(
                    "RPC_DecreaseStamina",
                    Photon.Pun.RpcTarget.Others,
                    _ctx.IdleAttackLogic.AttackDamage_C1
                );
            }
            else
            {
                _ctx.EnemyController.BlockLogic.DecreaseStamina(
                    _ctx.IdleAttackLogic.AttackDamage_C1
                );
            }
            return;
        }

        // Unblocked: the hit values are written before the switch to HitByIdleAttack so that state
        // can read them.
        _ctx.EnemyController.HitLogic.HitDirection = _ctx.transform.forward;
        _ctx.EnemyController.EnduranceLogic.Endurance -= _ctx
            .IdleAttackLogic
            .AttackDamage_C1;
        _ctx.EnemyController.HitLogic.HitMultiplier = _ctx
            .SpecialAbilities
            .PowerMultiplier;
        enemyState.SwitchState(enemyFactory.HitByIdleAttack());

        // Online, the opponent's NetworkPlayer stops receiving data and resets its frame counter
        // before the same changes go to the other clients.
        if (_ctx.Online)
        {
            _ctx.EnemyController.NetworkPlayer.ReceiveData = false;
            _ctx.EnemyController.NetworkPlayer.FrameCounter = 0;
            _ctx.EnemyController.photonView.RPC(
                "RPC_DecreaseEndurance",
                Photon.Pun.RpcTarget.Others,
                _ctx.IdleAttackLogic.AttackDamage_C1
            );
            _ctx.EnemyController.photonView.RPC(
                "RPC_HitMultiplier",
                Photon.Pun.RpcTarget.Others,
                _ctx.SpecialAbilities.PowerMultiplier
            );
            _ctx.EnemyController.photonView.RPC(
                "RPC_HitByIdleAttack",
                Photon.Pun.RpcTarget.Others,
                _ctx.transform.forward
            );
        }
    }

    private void AttackMovement()
    {
        // Only X is zeroed here, so the fighter stands in place during the punch.
        _ctx.CurrentMovementX = 0f;
    }
}
