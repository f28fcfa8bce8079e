using System.Collections.Generic;
using Photon.Pun;
using UnityEngine;

/// <summary>
/// The builder's special ability charge and its abilities: Obstruction stuns the rival builder,
/// Demolition destroys the rival team's platforms, SuperSpeed speeds this builder up and Refuel
/// fills its fuel. Online, the use is sent to the other copies so the rival builder's owner stuns
/// it and every client clears its own platforms; effects and sounds are left to the owner, whose
/// managers mirror them.
/// </summary>
public class BuilderSpecialAbilities : MonoBehaviour
{
    public enum SpecialAbility { Obstruction, Demolition, SuperSpeed, Refuel }

    private const float MaxCharge = 100f;

    public BuilderSpecialAbilitiesInventorySO BuilderSpecialAbilitiesInventory;

    [Header("Charge")]
    public float ChargingSpeed = 5f;

    [Header("Abilities")]
    public float ObstructionTime = 3f;
    public float DemolitionEffectTime = 2f;
    public float SuperSpeedTime = 5f;
    public float SuperSpeedMultiplier = 2f;

    public GameObject EnemyFighterRef { get; set; }
    public GameObject EnemyBudRef { get; set; }

    public float Charge { get; private set; }
    public bool IsSpecialAbilityAvailable => Charge >= MaxCharge;
    public BuilderSpecialAbilityData SpecialAbilityData => BuilderSpecialAbilitiesInventory.GetSpecialAbility(_specialAbility);

    private BuilderManager _builderManager;
    private SpecialAbility _specialAbility;
    private readonly Dictionary<SpecialAbility, float> _endTimes = new Dictionary<SpecialAbility, float>();

    /// <summary>
    /// True offline and on the owner's client, where effects, sounds and fuel are handled.
    /// </summary>
    private bool IsLocal => !_builderManager.Online || _builderManager.photonView.IsMine;

    // -- Monobehaviour Functions --

    private void Awake()
    {
        _builderManager = GetComponent<BuilderManager>();
    }

    private void Update()
    {
        if (Charge < MaxCharge)
        {
            Charge = Mathf.Min(Charge + ChargingSpeed * Time.deltaTime, MaxCharge);
            if (Charge >= MaxCharge && IsLocal)
            {
                _builderManager.EffectsManager.PlayEffect(BuilderEffectsManager.Effects.SpecialAbilityAvailable);
                _builderManager.AudioManager.PlaySoundEffect(BuilderAudioManager.AudioEffects.SpecialAbilityAvailable);
            }
        }

        foreach (SpecialAbility ability in new List<SpecialAbility>(_endTimes.Keys))
        {
            if (Time.time >= _endTimes[ability])
            {
                _endTimes.Remove(ability);
                EndAbility(ability);
            }
        }
    }

    // -- Public Functions --

    public void SetSpecialAbility(SpecialAbility specialAbility)
    {
        _specialAbility = specialAbility;
    }

    // -- Private Functions --

    /// <summary>
    /// Input System message for the special ability action.
    /// </summary>
    private void OnSpecialAbility()
    {
        if (!_builderManager.CanInteract || !IsSpecialAbilityAvailable) return;

        Charge = 0f;
        _builderManager.EffectsManager.PlayEffect(BuilderEffectsManager.Effects.SpecialAbilityActivation);
        _builderManager.AudioManager.PlaySoundEffect(BuilderAudioManager.AudioEffects.SpecialAbilityActivation);
        UseSpecialAbility(_specialAbility);

        if (_builderManager.Online)
        {
            _builderManager.photonView.RPC("RPC_UseSpecialAbility", RpcTarget.Others, _specialAbility);
        }
    }

    private void UseSpecialAbility(SpecialAbility specialAbility)
    {
        switch (specialAbility)
        {
            case SpecialAbility.Obstruction:
                if (EnemyBudRef != null)
                {
                    EnemyBudRef.GetComponent<BuilderSpecialAbilities>().StartObstructed();
                }
                break;

            case SpecialAbility.Demolition:
                // Placed platforms are children of the PlatformManager; the spawn points' are not.
                foreach (PlatformController platform in PlatformManager.Instance.GetComponentsInChildren<PlatformController>())
                {
                    if (platform.Team != _builderManager.Team)
                    {
                        platform.Destroy();
                    }
                }
                StartTimed(SpecialAbility.Demolition, DemolitionEffectTime, BuilderEffectsManager.Effects.Demolition);
                break;

            case SpecialAbility.SuperSpeed:
                // BuilderMovementController applies the multiplier from the next Move input on.
                _builderManager.MovementController.SpeedMultiplier = SuperSpeedMultiplier;
                StartTimed(SpecialAbility.SuperSpeed, SuperSpeedTime, BuilderEffectsManager.Effects.SuperSpeed);
                break;

            case SpecialAbility.Refuel:
                // BuilderBuildLogic syncs the fuel itself, so only the owner refuels.
                if (IsLocal)
                {
                    _builderManager.BuildLogic.Refuel();
                    _builderManager.EffectsManager.PlayEffect(BuilderEffectsManager.Effects.Refuel);
                }
                break;
        }
    }

    /// <summary>
    /// Called on the rival builder: it stands still, shown stunned, for its ObstructionTime.
    /// </summary>
    private void StartObstructed()
    {
        _builderManager.MovementController.IsStunned = true;
        StartTimed(SpecialAbility.Obstruction, ObstructionTime, BuilderEffectsManager.Effects.Stun);
    }

    private void StartTimed(SpecialAbility ability, float duration, BuilderEffectsManager.Effects effect)
    {
        _endTimes[ability] = Time.time + duration;
        if (IsLocal)
        {
            _builderManager.EffectsManager.PlayEffect(effect);
        }
    }

    private void EndAbility(SpecialAbility ability)
    {
        BuilderEffectsManager.Effects effect = BuilderEffectsManager.Effects.Demolition;
        if (ability == SpecialAbility.Obstruction)
        {
            _builderManager.MovementController.IsStunned = false;
            effect = BuilderEffectsManager.Effects.Stun;
        }
        else if (ability == SpecialAbility.SuperSpeed)
        {
            _builderManager.MovementController.SpeedMultiplier = 1f;
            effect = BuilderEffectsManager.Effects.SuperSpeed;
        }

        if (IsLocal)
        {
            _builderManager.EffectsManager.StopEffect(effect);
        }
    }

    /* RPC Server-Client Communication */
    [PunRPC]
    private void RPC_UseSpecialAbility(SpecialAbility specialAbility)
    {
        Charge = 0f;
        UseSpecialAbility(specialAbility);
    }
}
