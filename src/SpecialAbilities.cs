using System.Collections.Generic;
using Photon.Pun;
using UnityEngine;

/// <summary>
/// The fighter's special ability charge and the timed effects that abilities and platforms start
/// on it. Online, every copy keeps the timers (attackers read IsInvulnerable on their copy of the
/// rival), while the stun state and the effects and sounds are left to the owner, whose managers
/// mirror them to the others.
/// </summary>
public class SpecialAbilities : MonoBehaviour
{
    public enum SpecialAbility { Stun, Invulnerability, SuperPower, Agility, Slow, SuperSpeed, SuperJump, Recharge }

    private const float MaxCharge = 100f;

    public FighterSpecialAbilitiesInventorySO FighterSpecialAbilitiesInventory;

    [Header("Charge")]
    public float ChargingSpeed = 5f;

    [Header("Durations")]
    public float InvulnerabilityTime = 5f;
    public float SuperPowerTime = 5f;
    public float AgilityTime = 5f;
    public float SlowTime = 5f;
    public float SuperSpeedTime = 5f;
    public float SuperJumpTime = 5f;

    [Header("Multipliers")]
    public int SuperPowerMultiplier = 2;
    public float AgilitySpeedMultiplier = 1.5f;
    public float AgilityJumpMultiplier = 1.2f;
    public float SlowSpeedMultiplier = 0.5f;
    public float SuperSpeedMultiplier = 2f;
    public float SuperJumpMultiplier = 1.5f;

    public GameObject EnemyFighterRef { get; set; }
    public GameObject EnemyBudRef { get; set; }

    public float Charge { get; private set; }
    public bool IsSpecialAbilityAvailable => Charge >= MaxCharge;
    public FighterSpecialAbilityData SpecialAbilityData => FighterSpecialAbilitiesInventory.GetSpecialAbility(_specialAbility);

    public bool IsInvulnerable => _endTimes.ContainsKey(SpecialAbility.Invulnerability);

    /// <summary>
    /// What this fighter's attacks hand to the rival's hit logic: the strength effect times the
    /// endurance break boost.
    /// </summary>
    public int PowerMultiplier
    {
        get
        {
            int strength = _endTimes.ContainsKey(SpecialAbility.SuperPower) ? SuperPowerMultiplier : 1;
            return strength * _player.EnduranceLogic.PowerMultiplier;
        }
    }

    private PlayerStateMachine _player;
    private SpecialAbility _specialAbility;
    private readonly Dictionary<SpecialAbility, float> _endTimes = new Dictionary<SpecialAbility, float>();

    /// <summary>
    /// True offline and on the owner's client, where states, effects and sounds are run.
    /// </summary>
    private bool IsLocal => !_player.Online || _player.photonView.IsMine;

    // -- Monobehaviour Functions --

    private void Awake()
    {
        _player = GetComponent<PlayerStateMachine>();
    }

    private void Update()
    {
        if (Charge < MaxCharge)
        {
            Charge = Mathf.Min(Charge + ChargingSpeed * Time.deltaTime, MaxCharge);
            if (Charge >= MaxCharge && IsLocal)
            {
                _player.EffectsManager.PlayEffect(FighterEffectsManager.Effects.SpecialAbilityAvailable);
                _player.AudioManager.PlaySoundEffect(FighterAudioManager.AudioEffects.SpecialAbilityAvailable);
            }
        }

        foreach (SpecialAbility ability in new List<SpecialAbility>(_endTimes.Keys))
        {
            if (Time.time >= _endTimes[ability])
            {
                _endTimes.Remove(ability);
                ApplyMultipliers();
                PlayStopEffect(ability, false);
            }
        }
    }

    // -- Public Functions --

    public void SetSpecialAbility(SpecialAbility specialAbility)
    {
        _specialAbility = specialAbility;
    }

    /// <summary>
    /// Puts the fighter into the stun state, which lasts until its stand-up has played; a barrier
    /// keeps it off.
    /// </summary>
    public void StartStun()
    {
        if (IsInvulnerable || !IsLocal) return;

        _player.CurrentState.SwitchState(_player.States.StunState());
    }

    public void StartInvulnerability()
    {
        StartTimed(SpecialAbility.Invulnerability, InvulnerabilityTime);
    }

    public void StartSuperPower()
    {
        StartTimed(SpecialAbility.SuperPower, SuperPowerTime);
    }

    public void StartAgility()
    {
        StartTimed(SpecialAbility.Agility, AgilityTime);
    }

    public void StartSlow()
    {
        StartTimed(SpecialAbility.Slow, SlowTime);
    }

    public void StartSuperSpeed()
    {
        StartTimed(SpecialAbility.SuperSpeed, SuperSpeedTime);
    }

    public void StartSuperJump()
    {
        StartTimed(SpecialAbility.SuperJump, SuperJumpTime);
    }

    /// <summary>
    /// Fills the dash and the block stamina at once.
    /// </summary>
    public void StartRecharge()
    {
        _player.MovementLogic.Stamina = _player.MovementLogic.MaxStamina;
        _player.BlockLogic.Stamina = _player.BlockLogic.MaxStamina;
    }

    // -- Private Functions --

    /// <summary>
    /// Input System message for the special ability action.
    /// </summary>
    private void OnSpecialAbility()
    {
        if (!_player.CanInteract || !IsSpecialAbilityAvailable) return;

        Charge = 0f;
        _player.EffectsManager.PlayEffect(FighterEffectsManager.Effects.SpecialAbilityActivation);
        _player.AudioManager.PlaySoundEffect(FighterAudioManager.AudioEffects.SpecialAbilityActivation);
        UseSpecialAbility(_specialAbility);

        if (_player.Online)
        {
            _player.photonView.RPC("RPC_UseSpecialAbility", RpcTarget.Others, _specialAbility);
        }
    }

    /// <summary>
    /// Stun and Slow are aimed at the rival fighter; the others help this fighter.
    /// </summary>
    private void UseSpecialAbility(SpecialAbility specialAbility)
    {
        switch (specialAbility)
        {
            case SpecialAbility.Stun:
            case SpecialAbility.Slow:
                if (EnemyFighterRef == null) return;
                SpecialAbilities enemy = EnemyFighterRef.GetComponent<SpecialAbilities>();
                if (specialAbility == SpecialAbility.Stun)
                    enemy.StartStun();
                else
                    enemy.StartSlow();
                break;
            case SpecialAbility.Invulnerability: StartInvulnerability(); break;
            case SpecialAbility.SuperPower: StartSuperPower(); break;
            case SpecialAbility.Agility: StartAgility(); break;
            case SpecialAbility.SuperSpeed: StartSuperSpeed(); break;
            case SpecialAbility.SuperJump: StartSuperJump(); break;
            case SpecialAbility.Recharge: StartRecharge(); break;
        }
    }

    /// <summary>
    /// Starting an effect that is already running restarts its time.
    /// </summary>
    private void StartTimed(SpecialAbility ability, float duration)
    {
        _endTimes[ability] = Time.time + duration;
        ApplyMultipliers();
        PlayStopEffect(ability, true);
    }

    private void ApplyMultipliers()
    {
        float speed = 1f;
        float jump = 1f;
        if (_endTimes.ContainsKey(SpecialAbility.Agility))
        {
            speed *= AgilitySpeedMultiplier;
            jump *= AgilityJumpMultiplier;
        }
        if (_endTimes.ContainsKey(SpecialAbility.Slow)) speed *= SlowSpeedMultiplier;
        if (_endTimes.ContainsKey(SpecialAbility.SuperSpeed)) speed *= SuperSpeedMultiplier;
        if (_endTimes.ContainsKey(SpecialAbility.SuperJump)) jump *= SuperJumpMultiplier;

        _player.MovementLogic.SpeedMultiplier = speed;
        _player.JumpLogic.JumpMultiplier = jump;
    }

    /// <summary>
    /// SuperSpeed and SuperJump have no effect of their own.
    /// </summary>
    private void PlayStopEffect(SpecialAbility ability, bool play)
    {
        if (!IsLocal) return;

        FighterEffectsManager.Effects effect;
        switch (ability)
        {
            case SpecialAbility.Invulnerability: effect = FighterEffectsManager.Effects.Barrier; break;
            case SpecialAbility.SuperPower: effect = FighterEffectsManager.Effects.Strength; break;
            case SpecialAbility.Agility: effect = FighterEffectsManager.Effects.Agility; break;
            case SpecialAbility.Slow: effect = FighterEffectsManager.Effects.Slow; break;
            default: return;
        }

        if (play)
            _player.EffectsManager.PlayEffect(effect);
        else
            _player.EffectsManager.StopEffect(effect);
    }

    /* RPC Server-Client Communication */
    [PunRPC]
    private void RPC_UseSpecialAbility(SpecialAbility specialAbility)
    {
        Charge = 0f;
        UseSpecialAbility(specialAbility);
    }
}
