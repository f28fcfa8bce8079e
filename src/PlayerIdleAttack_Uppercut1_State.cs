/*
 * Runs the ground uppercut. Entry sets the uppercut flag and plays its clip. Each frame zeroes X
 * movement, watches the clip, probes the left arm for a hit and checks for an exit to Grounded or
 * Falling. A landed hit puts the opponent into HitByUppercutAttack, with damage from
 * UppercutAttackLogic. Flags and EnemyController are shared on _ctx with the other states.
 */
using UnityEngine;

public class PlayerIdleAttack_Uppercut1_State : PlayerBaseState
{
    public PlayerIdleAttack_Uppercut1_State(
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
        // Exit needs IsUppercutAttackState cleared and the UppercutAttackToGrounded switch. Being
        // grounded picks Grounded, airborne picks Falling.
        if (
            _ctx.CharacterController.isGrounded
            && !_ctx.IsUppercutAttackState
            && _ctx.Trans.UppercutAttackToGrounded
        )
        {
            SwitchState(_factory.Grounded());
        }
        else if (
            !_ctx.CharacterController.isGrounded
            && !_ctx.IsUppercutAttackState
            && _ctx.Trans.UppercutAttackToGrounded
        )
        {
            SwitchState(_factory.Falling());
        }
    }

    public override void EnterState()
    {
        _ctx.IsUppercutAttackState = true;
        // Reset so the clip has to start before the flag can clear.
        _ctx.IsAnimationStarted = false;
        _ctx.AnimatorTriggerController.PerformUppercutAttack();
        _ctx.AudioManager.PlaySoundEffect(
            FighterAudioManager.AudioEffects.Attack,
            0.08f,
            false
        );
    }

    public override void ExitState()
    {
        // An attack input still down at exit sets RequireNewAttackPressed.
        SetAttackPressed();
    }

    public override void InitializeSubState() { }

    public override void UpdateState()
    {
        // X movement is zeroed inline each frame; Y is not touched.
        _ctx.CurrentMovementX = 0f;
        IsUppercutAttackPerformed();
        AttackCollision();
        CheckSwitchStates();
    }

    /// <summary>
    /// Clears the flag only when the clip has been seen playing and has stopped, so the frames
    /// before the animator enters the uppercut do not end it.
    /// </summary>
    private void IsUppercutAttackPerformed()
    {
        if (
            CharacterControllerUtils.IsPlaying(
                _ctx.animator,
                _ctx.AnimatorTriggerController.UppercutAttack
            )
        )
        {
            _ctx.IsAnimationStarted = true;
        }
        else if (_ctx.IsAnimationStarted)
        {
            _ctx.IsUppercutAttackState = false;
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
        // Left arm probe within AttackRange on EnemyLayers. Switching the point off on a hit
        // blocks further hits while it stays off.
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
                // one is hit.
                if (collider.gameObject.name != _ctx.gameObject.name)
                {
                    _ctx.leftArmAttackPoint.gameObject.SetActive(false);

                    // Filled only when empty, so a stored opponent is kept.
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

        // A blocking opponent loses stamina equal to the uppercut damage, sent to the others
        // online or applied locally offline, and the hit ends there.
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
                    _ctx.UppercutAttackLogic.AttackDamage
                );
            }
            else
            {
                _ctx.EnemyController.BlockLogic.DecreaseStamina(
                    _ctx.UppercutAttackLogic.AttackDamage
                );
            }

            return;
        }

        // Set before the switch to HitByUppercutAttack so that state can use them.
        _ctx.EnemyController.HitLogic.HitDirection = _ctx.transform.forward;
        _ctx.EnemyController.EnduranceLogic.Endurance -= _ctx
            .UppercutAttackLogic
            .AttackDamage;
        _ctx.EnemyController.HitLogic.HitMultiplier = _ctx
            .SpecialAbilities
            .PowerMultiplier;
        enemyState.SwitchState(enemyFactory.HitByUppercutAttack());

        // Online, the opponent's NetworkPlayer is paused with a zeroed frame counter before the
        // three RPCs go to the other clients.
        if (_ctx.Online)
        {
            _ctx.EnemyController.NetworkPlayer.ReceiveData = false;
            _ctx.EnemyController.NetworkPlayer.FrameCounter = 0;
            _ctx.EnemyController.photonView.RPC(
                "RPC_DecreaseEndurance",
                Photon.Pun.RpcTarget.Others,
                _ctx.UppercutAttackLogic.AttackDamage
            );
            _ctx.EnemyController.photonView.RPC(
                "RPC_HitMultiplier",
                Photon.Pun.RpcTarget.Others,
                _ctx.SpecialAbilities.PowerMultiplier
            );
            _ctx.EnemyController.photonView.RPC(
                "RPC_HitByUpperCutAttack",
                Photon.Pun.RpcTarget.Others,
                _ctx.transform.forward
            );
        }
    }
}
