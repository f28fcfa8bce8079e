/*
 * Runs one placed platform. It grows from zero to its prefab scale when it starts, takes its type
 * and owning team from Setup, and tints its flag in the team colour. A player entering the upper
 * trigger sets off the ability that matches the type, once per platform. Trap, Fragile, Slow and
 * Stun act only on players of another team; Agility, Barrier and Strength act only on the
 * platform's own team, and a player who is filtered out does not use up the ability. Entering an
 * object named DeathAreaName destroys the platform.
 */
using System.Collections;
using System.Collections.Generic;
using Photon.Pun;
using UnityEngine;
using UnityEngine.Events;

public class PlatformController : MonoBehaviourPun
{
    [Header("Settings")]
    public float SpawnAnimationDuration = 1;
    public string DeathAreaName = "DeathArea";

    [Header("Trap ability properties")]
    public float TrapAbilityActivationDelay = 0.3f;
    [Header("Fragile ability properties")]
    public float FragileAbilityActivationDelay = 0.5f;

    [Header("Objects references")]
    public GameObject Flag;
    public ColliderEventHandler UpCollider;
    public ColliderEventHandler DownCollider;
    [Header("VFXs")]
    public GameObject SpawnEffect;
    public GameObject DestroyEffect;
    public GameObject AbilityActivationEffect;
    public Sprite platformIcon;

    int _team = -1;
    PlatformData.PlatformType _platformType;
    public PlatformData.PlatformType PlatformType
    {
        get
        {
            return _platformType;
        }
    }

    public int Team => _team;

    bool _abilityActivated = false;


    private void OnEnable()
    {
        // The listener exists only while the component is enabled, so a disabled platform triggers
        // no ability.
        UpCollider.onTriggerEnter.AddListener(OnUpColliderTriggerEnter);
    }

    private void OnDisable()
    {
        UpCollider.onTriggerEnter.RemoveListener(OnUpColliderTriggerEnter);
    }

    void Start()
    {
        Spawn();
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.name == DeathAreaName)
        {
            Destroy(gameObject);
        }
    }

    public void Setup(PlatformData.PlatformType platformType, int team)
    {
        _platformType = platformType;
        _team = team;
        // PlatformManager calls this right after Instantiate, before Start runs, so type and team
        // are set before the spawn animation begins.
        SetFlagColor(PlayerData.GetColorFromTeam(team));
    }

    void SetFlagColor(Color color)
    {
        Flag.GetComponent<Renderer>().material.color = color;
    }

    public void Spawn()
    {
        StartCoroutine(SpawnCoroutine());
    }

    IEnumerator SpawnCoroutine()
    {
        Vector3 startScale = transform.localScale;
        // Example: with a duration of 1 s, after 0.5 s the scale is half the start scale. The loop
        // can end short of ratio 1, so the line after it restores the exact scale.
        for (float time = 0; time <= SpawnAnimationDuration; time += Time.deltaTime)
        {
            float ratio = time / SpawnAnimationDuration;
            transform.localScale = startScale * ratio;
            yield return null;
        }
        transform.localScale = startScale;
    }

    public void Destroy()
    {
        // Unparenting first keeps the destroy effect alive and visible after the platform object
        // is removed.
        DestroyEffect.transform.parent = null;
        DestroyEffect.SetActive(true);
        Destroy(gameObject);
    }

    void OnUpColliderTriggerEnter(Collider collider)
    {
        PlayerStateMachine player = collider.GetComponent<PlayerStateMachine>();
        // _abilityActivated makes the platform one-shot. Types with no case below, such as Heavy,
        // do nothing.
        if (player != null && !_abilityActivated)
        {
            StartPlatformAbility(player, _platformType);
        }
    }

    void StartPlatformAbility(PlayerStateMachine player, PlatformData.PlatformType platformType)
    {
        switch (platformType)
        {
            case PlatformData.PlatformType.Trap:
                StartTrapAbility(player); break;
            case PlatformData.PlatformType.Fragile:
                StartFragileAbility(player); break;
            case PlatformData.PlatformType.Slow:
                StartSlowAbility(player); break;
            case PlatformData.PlatformType.Agility:
                StartAgilityAbility(player); break;
            case PlatformData.PlatformType.Barrier:
                StartBarrierAbility(player); break;
            case PlatformData.PlatformType.Strength:
                StartStrengthAbility(player); break;
            case PlatformData.PlatformType.Stun:
                StartStunAbility(player); break;
            default: break;
        }
    }

    bool IsPlayerAlly(PlayerStateMachine player)
    {
        // The team match drives both filters: enemy-only abilities return when this is true, and
        // ally-only ones return when it is false.
        return player.PlayerInfo.PlayerData.Team == _team;
    }

    void ShowPlatformVFX()
    {
        AbilityActivationEffect.SetActive(true);
    }

    void StartTrapAbility(PlayerStateMachine player)
    {
        // An ally returns here without setting _abilityActivated, so the trap stays armed for the
        // next enemy.
        if (IsPlayerAlly(player)) return;

        _abilityActivated = true;
        ShowPlatformVFX();

        StartCoroutine(TrapAbilityCoroutine(player));
    }

    IEnumerator TrapAbilityCoroutine(PlayerStateMachine player)
    {
        yield return new WaitForSeconds(TrapAbilityActivationDelay);
        // After the delay, turns the platform 90 degrees about its own forward axis, since Rotate
        // works in local space by default.
        transform.Rotate(Vector3.forward, 90);
    }

    void StartStunAbility(PlayerStateMachine player)
    {
        if (IsPlayerAlly(player)) return;

        _abilityActivated = true;
        ShowPlatformVFX();

        player.SpecialAbilities.StartStun();
    }

    void StartFragileAbility(PlayerStateMachine player)
    {
        if (IsPlayerAlly(player)) return;

        _abilityActivated = true;
        // No activation VFX is shown here; after FragileAbilityActivationDelay the platform is
        // removed through Destroy, which plays the destroy effect instead.
        StartCoroutine(FragileAbilityCoroutine(player));
    }

    IEnumerator FragileAbilityCoroutine(PlayerStateMachine player)
    {
        yield return new WaitForSeconds(FragileAbilityActivationDelay);
        Destroy();
    }

    void StartBarrierAbility(PlayerStateMachine player)
    {
        if (!IsPlayerAlly(player)) return;

        _abilityActivated = true;
        ShowPlatformVFX();

        player.SpecialAbilities.StartInvulnerability();
    }

    void StartStrengthAbility(PlayerStateMachine player)
    {
        if (!IsPlayerAlly(player)) return;

        _abilityActivated = true;
        ShowPlatformVFX();

        player.SpecialAbilities.StartSuperPower();
    }

    void StartAgilityAbility(PlayerStateMachine player)
    {
        if (!IsPlayerAlly(player)) return;

        _abilityActivated = true;
        ShowPlatformVFX();

        player.SpecialAbilities.StartAgility();
    }

    void StartSlowAbility(PlayerStateMachine player)
    {
        if (IsPlayerAlly(player)) return;

        _abilityActivated = true;
        ShowPlatformVFX();

        player.SpecialAbilities.StartSlow();
    }

    void StartSuperSpeedAbility(PlayerStateMachine player)
    {
        if (!IsPlayerAlly(player)) return;

        _abilityActivated = true;
        ShowPlatformVFX();

        player.SpecialAbilities.StartSuperSpeed();
    }

    void StartSuperJumpAbility(PlayerStateMachine player)
    {
        if (!IsPlayerAlly(player)) return;

        _abilityActivated = true;
        ShowPlatformVFX();

        player.SpecialAbilities.StartSuperJump();
    }

    void StartRechargeAbility(PlayerStateMachine player)
    {
        if (!IsPlayerAlly(player)) return;

        _abilityActivated = true;
        ShowPlatformVFX();

        player.SpecialAbilities.StartRecharge();
    }

    /* RPC Server-Client Communication */
    [PunRPC] void RPC_TrapAbility(Vector3 forward)
    {
        // Same 90-degree turn as the trap coroutine, but about an axis supplied by the caller.
        transform.Rotate(forward, 90);
    }
}
