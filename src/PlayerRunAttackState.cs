/*
 * Runs the attack started from a run. Entry plays the run attack, tells the other clients online,
 * and sets the run-attack flag. Each frame moves the fighter forward, probes the right leg, pulls
 * it down if airborne, tracks the clip and checks the exit. Unlike the idle attacks it keeps X
 * speed and applies its own gravity. Leaving needs the cleared flag plus RunAttackToGrounded or
 * RunAttackToFalling.
 */
using UnityEngine;

public class PlayerRunAttackState : PlayerBaseState
{
    public PlayerRunAttackState(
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
        // Each target has its own switch: Grounded when on the ground, Falling when airborne.
        if (
            _ctx.CharacterController.isGrounded
            && !_ctx.IsRunAttackState
            && _ctx.Trans.RunAttackToGrounded
        )
        {
            SwitchState(_factory.Grounded());
        }
        else if (
            !_ctx.CharacterController.isGrounded
            && !_ctx.IsRunAttackState
            && _ctx.Trans.RunAttackToFalling
        )
        {
            SwitchState(_factory.Falling());
        }
    }

    public override void EnterState()
    {
        _ctx.AnimatorTriggerController.PerformRunAttack();

        if (_ctx.Online)
        {
            // Online only; sent before the local flags are set so the other clients start the same
            // attack.
            _ctx.photonView.RPC("RPC_SendRunAttack", Photon.Pun.RpcTarget.Others);
        }
        _ctx.IsRunAttackState = true;
        // Reset so the performed check waits for this clip.
        _ctx.IsAnimationStarted = false;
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
        // Movement, hit and gravity run first and the switch check last, so the exit sees this
        // frame's flags.
        AttackMovement();
        AttackCollision();
        HandleGravity();
        IsRunAttackPerformed();
        CheckSwitchStates();
    }

    private void AttackMovement()
    {
        // X speed is facing x times RunAttackMovementSpeed, e.g. 1 × 8 = 8, or -8 facing the other
        // way.
        _ctx.CurrentMovementX =
            _ctx.transform.forward.x * _ctx.RunAttackLogic.RunAttackMovementSpeed;
    }

    private void IsRunAttackPerformed()
    {
        // The flag clears only after the clip has played and then stopped, so the frames before it
        // starts do not end the attack.
        if (
            CharacterControllerUtils.IsPlaying(
                _ctx.animator,
                _ctx.AnimatorTriggerController.RunAttack
            )
        )
        {
            _ctx.IsAnimationStarted = true;
        }
        else if (_ctx.IsAnimationStarted)
        {
            _ctx.IsRunAttackState = false;
        }
    }

    private void AttackCollision()
    {
        // Right leg probe within AttackRange on EnemyLayers. The point is switched off on a hit,
        // so later frames fail activeInHierarchy.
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

                    // Assigned only when empty, so the first opponent found stays stored.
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

        // A blocking opponent loses stamina instead, by RPC to others online or locally offline,
        // and the hit stops there.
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
                    _ctx.RunAttackLogic.AttackDamage
                );
            }
            else
            {
                _ctx.EnemyController.BlockLogic.DecreaseStamina(_ctx.RunAttackLogic.AttackDamage);
            }
            return;
        }

        // Written before the opponent switches to HitByRunAttack so that state can read them.
        _ctx.EnemyController.HitLogic.HitDirection = _ctx.transform.forward;
        _ctx.EnemyController.EnduranceLogic.Endurance -= _ctx
            .RunAttackLogic
            .AttackDamage;
        _ctx.EnemyController.HitLogic.HitMultiplier = _ctx
            .SpecialAbilities
            .PowerMultiplier;
        enemyState.SwitchState(enemyFactory.HitByRunAttack());

        // Online, the opponent's NetworkPlayer has ReceiveData off and FrameCounter at 0 before
        // the same changes go to the other clients.
        if (_ctx.Online)
        {
            _ctx.EnemyController.NetworkPlayer.ReceiveData = false;
            _ctx.EnemyController.NetworkPlayer.FrameCounter = 0;
            _ctx.EnemyController.photonView.RPC(
                "RPC_DecreaseEndurance",
                Photon.Pun.RpcTarget.Others,
                _ctx.RunAttackLogic.AttackDamage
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

    private void HandleGravity()
    {
        // Gravity applies only while airborne, using HitGravity with the jump input passed as
        // false. Both Verlet results are stored back for the next frame.
        if (!_ctx.CharacterController.isGrounded)
        {
            GravityVerlet gravityVerlet = CharacterControllerUtils.HandleGravity(
                _ctx.CurrentMovementY,
                _ctx.AppliedMovementY,
                _ctx.RunAttackLogic.HitGravity,
                false
            );
            _ctx.CurrentMovementY = gravityVerlet.CurrentMovementY;
            _ctx.AppliedMovementY = gravityVerlet.AppliedMovementY;
        }
    }

    public void SetAttackPressed()
    {
        if (_ctx.IsAttackPressed)
        {
            _ctx.RequireNewAttackPressed = true;
        }
    }
}
