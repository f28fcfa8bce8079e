/*
 * Runs the second ground combo hit with the same flow as the first. Entry sets the idle-attack
 * flag and plays combo 2. Each frame keeps X still, watches the clip, probes the left arm and
 * checks the exit. A high enough AttackInputCounter moves on to combo 3; otherwise the chain ends
 * in Grounded or Falling. The held-input check runs on exit.
 */
using UnityEngine;

public class PlayerIdleAttack_Combo2_State : PlayerBaseState
{
    public PlayerIdleAttack_Combo2_State(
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
        // Returns early so continuing the chain beats ending it. After the clip ends, a counter of
        // 3 passes (3 > 2) and leads to combo 3, while 2 falls through to the ending branches.
        if (
            _ctx.AttackInputCounter > 2
            && !_ctx.IsIdleAttackState
            && _ctx.Trans.IdleCombo2ToIdleCombo3
        )
        {
            SwitchState(_factory.IdleCombo3Attack());
            return;
        }

        // Grounded picks Grounded and airborne picks Falling; both use the IdleCombo2ToGrounded
        // switch.
        if (
            _ctx.CharacterController.isGrounded
            && !_ctx.IsIdleAttackState
            && _ctx.Trans.IdleCombo2ToGrounded
        )
        {
            SwitchState(_factory.Grounded());
        }
        else if (
            !_ctx.CharacterController.isGrounded
            && !_ctx.IsIdleAttackState
            && _ctx.Trans.IdleCombo2ToGrounded
        )
        {
            SwitchState(_factory.Falling());
        }
    }

    public override void EnterState()
    {
        _ctx.IsIdleAttackState = true;
        // Reset so the clip must be seen playing before the flag can clear.
        _ctx.IsAnimationStarted = false;
        _ctx.AnimatorTriggerController.PerformFrontAttackCombo2();
        _ctx.AudioManager.PlaySoundEffect(
            FighterAudioManager.AudioEffects.Attack,
            0,
            false
        );
    }

    public override void ExitState()
    {
        // If attack is still down as this hit ends, RequireNewAttackPressed is set.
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
    /// Flag clears only when the clip has started and then stopped, so an early frame before the
    /// clip begins cannot end the state.
    /// </summary>
    private void IsIdleAttackPerformed()
    {
        if (
            CharacterControllerUtils.IsPlaying(
                _ctx.animator,
                _ctx.AnimatorTriggerController.FrontAttackCombo2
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

    private void SetAttackPressed()
    {
        if (_ctx.IsAttackPressed)
        {
            _ctx.RequireNewAttackPressed = true;
        }
    }

    private void AttackCollision()
    {
        // Left arm probe within AttackRange on EnemyLayers. Turning the point off on a hit makes
        // later frames fail the activeInHierarchy test, so one hit lands while it stays off.
        _ctx.HitEnemies = Physics.OverlapSphere(
            _ctx.leftArmAttackPoint.position,
            _ctx.AttackRange,
            _ctx.EnemyLayers
        );
        if (
            _ctx.HitEnemies.Length != 0
            && _ctx.leftArmAttackPoint.gameObject.activeInHierarchy
        )
        {
            foreach (Collider collider in _ctx.HitEnemies)
            {
                // Colliders sharing this fighter's GameObject name are skipped; the first other
                // one is hit and the loop ends.
                if (collider.gameObject.name != _ctx.gameObject.name)
                {
                    _ctx.leftArmAttackPoint.gameObject.SetActive(false);

                    // Set only while empty, so an opponent stored earlier stays in place.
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

        // Block animation playing on the opponent: damage goes to stamina, by RPC to other clients
        // when online or locally when offline, and the hit stops there.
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
                    _ctx.IdleAttackLogic.AttackDamage_C2
                );
            }
            else
            {
                _ctx.EnemyController.BlockLogic.DecreaseStamina(
                    _ctx.IdleAttackLogic.AttackDamage_C2
                );
            }
            return;
        }

        // These values are set before the switch to HitByIdleAttack, which can then read them.
        _ctx.EnemyController.HitLogic.HitDirection = _ctx.transform.forward;
        _ctx.EnemyController.EnduranceLogic.Endurance -= _ctx
            .IdleAttackLogic
            .AttackDamage_C2;
        _ctx.EnemyController.HitLogic.HitMultiplier = _ctx
            .SpecialAbilities
            .PowerMultiplier;
        enemyState.SwitchState(enemyFactory.HitByIdleAttack());

        // Online, the opponent's NetworkPlayer has ReceiveData off and FrameCounter at 0 before
        // the three RPCs go to the others.
        if (_ctx.Online)
        {
            _ctx.EnemyController.NetworkPlayer.ReceiveData = false;
            _ctx.EnemyController.NetworkPlayer.FrameCounter = 0;
            _ctx.EnemyController.photonView.RPC(
                "RPC_DecreaseEndurance",
                Photon.Pun.RpcTarget.Others,
                _ctx.IdleAttackLogic.AttackDamage_C2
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
        // Only X is zeroed; vertical values are left as they are.
        _ctx.CurrentMovementX = 0f;
    }
}
