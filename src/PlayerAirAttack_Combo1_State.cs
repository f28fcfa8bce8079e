/*
 * Drives one downward air attack. Entry sets the air-attack flag and fires its animation. Each
 * frame then holds the character's height, moves it along its facing, tracks the clip, probes the
 * right leg for a hit and checks for an exit. The flags and EnemyController live on the shared
 * _ctx, which other states also read and reset.
 */
using UnityEngine;

public class PlayerAirAttack_Combo1_State : PlayerBaseState
{
    public PlayerAirAttack_Combo1_State(
        PlayerStateMachine currentContext,
        PlayerStateFactory playerStateFactory
    )
        : base(currentContext, playerStateFactory)
    {
        _isRootState = true;

        InitializeSubState();
    }

    /// <summary>
    /// Exit waits until IsAirAttackPerformed has cleared IsAirAttackState. Being grounded picks
    /// Grounded and being airborne picks Falling, and each target also needs its own switch in
    /// _ctx.Trans.
    /// </summary>
    public override void CheckSwitchStates()
    {
        if (
            !_ctx.CharacterController.isGrounded
            && !_ctx.IsAirAttackState
            && _ctx.Trans.AirAttackToFalling
        )
        {
            SwitchState(_factory.Falling());
        }

        if (
            _ctx.CharacterController.isGrounded
            && !_ctx.IsAirAttackState
            && _ctx.Trans.AirAttackToGrounded
        )
        {
            SwitchState(_factory.Grounded());
        }
    }

    public override void EnterState()
    {
        // Runs before the flag is set, so if the attack input is still down on entry,
        // RequireNewAttackPressed is set for it.
        SetAttackPressed();
        _ctx.IsAirAttackState = true;
        // Reset so the performed check waits for this clip rather than reusing a value left by an
        // earlier attack.
        _ctx.IsAnimationStarted = false;
        _ctx.AnimatorTriggerController.PerformAirAttackDownCombo1();
        _ctx.AudioManager.PlaySoundEffect(
            FighterAudioManager.AudioEffects.Attack,
            0,
            false
        );
    }

    public override void ExitState() { }

    public override void InitializeSubState() { }

    public override void UpdateState()
    {
        // The switch check runs last, so it sees the flags updated earlier in this same frame.
        AttackMovement();
        IsAirAttackPerformed();
        AttackCollision();
        CheckSwitchStates();
    }

    /// <summary>
    /// Two-step test: the state flag clears only after the clip has been seen playing and then
    /// stops. This keeps the frames before the animator enters the clip from ending the attack
    /// early.
    /// </summary>
    private void IsAirAttackPerformed()
    {
        if (
            CharacterControllerUtils.IsPlaying(
                _ctx.animator,
                _ctx.AnimatorTriggerController.AirAttackDown_Combo1
            )
        )
        {
            _ctx.IsAnimationStarted = true;
        }
        else if (_ctx.IsAnimationStarted)
        {
            _ctx.IsAirAttackState = false;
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
        // The sphere around the right leg point is limited to EnemyLayers. A hit deactivates that
        // point, so later frames fail the activeInHierarchy test and at most one hit lands while
        // it stays off.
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
                // A collider whose GameObject shares this fighter's name is skipped; the first
                // other one is hit and the loop stops.
                if (collider.gameObject.name != _ctx.gameObject.name)
                {
                    _ctx.rightLegAttackPoint.gameObject.SetActive(false);

                    // Assigned only while empty, so once set EnemyController keeps the opponent
                    // found first.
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

        // While the opponent plays its block animation, the hit costs stamina instead of
        // endurance. Online this is sent only to the other clients, offline it is applied locally.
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
                    _ctx.AirAttackLogic.AttackDamage
                );
            }
            else
            {
                _ctx.EnemyController.BlockLogic.DecreaseStamina(
                    _ctx.AirAttackLogic.AttackDamage
                );
            }
            return;
        }

        // Direction, endurance loss and multiplier are written before the opponent is switched to
        // HitByRunAttack, so that state can read them on entry.
        _ctx.EnemyController.HitLogic.HitDirection = _ctx.transform.forward;
        _ctx.EnemyController.EnduranceLogic.Endurance -= _ctx
            .AirAttackLogic
            .AttackDamage;
        _ctx.EnemyController.HitLogic.HitMultiplier = _ctx
            .SpecialAbilities
            .PowerMultiplier;
        enemyState.SwitchState(enemyFactory.HitByRunAttack());

        if (_ctx.Online)
        {
            _ctx.EnemyController.NetworkPlayer.ReceiveData = false;
            _ctx.EnemyController.NetworkPlayer.FrameCounter = 0;
            _ctx.EnemyController.photonView.RPC(
                "RPC_DecreaseEndurance",
                Photon.Pun.RpcTarget.Others,
                _ctx.AirAttackLogic.AttackDamage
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
        // Zeroing both vertical values every frame holds the height. X speed is facing x times
        // AirAttackMovementSpeed, e.g. 1 × 5 = 5, or -5 facing the other way.
        _ctx.CurrentMovementY = 0f;
        _ctx.AppliedMovementY = 0f;
        _ctx.CurrentMovementX =
            _ctx.transform.forward.x
            * _ctx.UppercutAttackLogic.AirAttackMovementSpeed;
    }

    private void HandleGravity()
    {
        GravityVerlet gravityVerlet = CharacterControllerUtils.HandleGravity(
            _ctx.CurrentMovementY,
            _ctx.AppliedMovementY,
            _ctx.JumpLogic.JumpGravity,
            _ctx.JumpLogic.IsJumpPressed
        );
        _ctx.CurrentMovementY = gravityVerlet.CurrentMovementY;
        _ctx.AppliedMovementY = gravityVerlet.AppliedMovementY;
    }
}
