/*
 * Runs the last ground combo hit. Entry sets the idle-attack flag and plays combo 3. Each frame
 * keeps X still, probes the right leg, watches the clip and checks the exit. No further combo
 * follows, so the state always ends in Grounded or Falling. A landed hit puts the opponent into
 * HitByRunAttack rather than the idle-hit state used by combos 1 and 2.
 */
using UnityEngine;

public class PlayerIdleAttack_Combo3_State : PlayerBaseState
{
    public PlayerIdleAttack_Combo3_State(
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
        // The only exits: grounded picks Grounded and airborne picks Falling, both once
        // IsIdleAttackState is false and IdleCombo3ToGrounded allows it.
        if (
            _ctx.CharacterController.isGrounded
            && !_ctx.IsIdleAttackState
            && _ctx.Trans.IdleCombo3ToGrounded
        )
        {
            SwitchState(_factory.Grounded());
        }
        else if (
            !_ctx.CharacterController.isGrounded
            && !_ctx.IsIdleAttackState
            && _ctx.Trans.IdleCombo3ToGrounded
        )
        {
            SwitchState(_factory.Falling());
        }
    }

    public override void EnterState()
    {
        _ctx.IsIdleAttackState = true;
        // Reset so the performed check waits for this clip.
        _ctx.IsAnimationStarted = false;
        _ctx.AnimatorTriggerController.PerformFrontAttackCombo3();
        _ctx.AudioManager.PlaySoundEffect(
            FighterAudioManager.AudioEffects.Attack,
            0.08f,
            false
        );
    }

    public override void ExitState()
    {
        // On exit, an attack input still down sets RequireNewAttackPressed.
        SetAttackPressed();
    }

    public override void InitializeSubState() { }

    public override void UpdateState()
    {
        AttackMovement();
        // Collision is checked before the performed test here, so on the frame the clip ends a hit
        // can still land before the switch check.
        AttackCollision();
        IsIdleAttackPerformed();
        CheckSwitchStates();
    }

    /// <summary>
    /// The flag clears only after the clip has played and stopped, not on frames before it starts.
    /// </summary>
    private void IsIdleAttackPerformed()
    {
        if (
            CharacterControllerUtils.IsPlaying(
                _ctx.animator,
                _ctx.AnimatorTriggerController.FrontAttackCombo3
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
        // Right leg probe within AttackRange on EnemyLayers. The point is switched off on a hit,
        // so later frames fail activeInHierarchy and only one hit lands.
        _ctx.HitEnemies = Physics.OverlapSphere(
            _ctx.rightLegAttackPoint.position,
            _ctx.AttackRange,
            _ctx.EnemyLayers
        );
        if (
            _ctx.HitEnemies.Length != 0
            && _ctx.rightLegAttackPoint.gameObject.activeInHierarchy
        )
        {
            foreach (Collider collider in _ctx.HitEnemies)
            {
                // Skips colliders sharing this fighter's GameObject name; the first other one is
                // hit.
                if (collider.gameObject.name != _ctx.gameObject.name)
                {
                    _ctx.rightLegAttackPoint.gameObject.SetActive(false);

                    // Kept once set, so the first opponent found is reused.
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

        // Opponent blocking: damage comes off stamina, by RPC to others online or locally offline,
        // and nothing else changes.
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
                    _ctx.IdleAttackLogic.AttackDamage_C3
                );
            }
            else
            {
                _ctx.EnemyController.BlockLogic.DecreaseStamina(
                    _ctx.IdleAttackLogic.AttackDamage_C3
                );
            }
            return;
        }

        // Written before the opponent switches to HitByRunAttack so that state can read them.
        _ctx.EnemyController.HitLogic.HitDirection = _ctx.transform.forward;
        _ctx.EnemyController.EnduranceLogic.Endurance -= _ctx
            .IdleAttackLogic
            .AttackDamage_C3;
        _ctx.EnemyController.HitLogic.HitMultiplier = _ctx
            .SpecialAbilities
            .PowerMultiplier;
        enemyState.SwitchState(enemyFactory.HitByRunAttack());

        // Online, the opponent's NetworkPlayer is paused and its frame counter zeroed, then the
        // same changes go to the other clients.
        if (_ctx.Online)
        {
            _ctx.EnemyController.NetworkPlayer.ReceiveData = false;
            _ctx.EnemyController.NetworkPlayer.FrameCounter = 0;
            _ctx.EnemyController.photonView.RPC(
                "RPC_DecreaseEndurance",
                Photon.Pun.RpcTarget.Others,
                _ctx.IdleAttackLogic.AttackDamage_C3
            );
            _ctx.EnemyController.photonView.RPC(
                "RPC_HitMultiplier",
                Photon.Pun.RpcTarget.Others,
                _ctx.SpecialAbilities.PowerMultiplier
            );
            _ctx.EnemyController.photonView.RPC(
                "RPC_HitByRunAttack",
                Photon.Pun.RpcTarget.Others,
                _ctx.transform.forward
            );
        }
    }

    private void AttackMovement()
    {
        // Only X is zeroed, keeping the fighter in place for the kick.
        _ctx.CurrentMovementX = 0f;
    }
}
