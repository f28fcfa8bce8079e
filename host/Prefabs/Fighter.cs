using System.Collections.Generic;
using Photon.Pun;
using UnityEngine;
using UnityEngine.VFX;

/// <summary>
/// The fighter prefabs, one per character, offline and online: the PlayerStateMachine with its
/// logic components, attack points, effects, sounds, input actions and the animator states the
/// fighter states wait for.
/// </summary>
public static partial class Prefabs
{
    /// <summary>
    /// The fighters' layer: each fighter's EnemyLayers holds it, and the attack states skip their
    /// own collider by name.
    /// </summary>
    public const int FighterLayer = 8;

    private static readonly Dictionary<(FighterSetup.PlayerCharacter, bool), GameObject> _fighters = new Dictionary<(FighterSetup.PlayerCharacter, bool), GameObject>();
    private static RuntimeAnimatorController _fighterAnimations;

    /// <summary>
    /// The online one is a Resources prefab under its name, as PhotonNetwork.Instantiate loads it.
    /// </summary>
    public static GameObject Fighter(FighterSetup.PlayerCharacter character, bool online)
    {
        if (!_fighters.TryGetValue((character, online), out GameObject prefab))
        {
            prefab = EngineHost.BuildPrefab("Fighter" + character, root => BuildFighter(root, online));
            _fighters[(character, online)] = online ? Resource(prefab) : prefab;
        }
        return prefab;
    }

    private static void BuildFighter(GameObject root, bool online)
    {
        root.layer = FighterLayer;
        root.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
        root.AddComponent<CharacterController>().center = new Vector3(0f, 1f, 0f);
        root.AddComponent<PhotonView>();

        Actions(root, "Player", new[] { "Move", "Jump", "Dash", "Attack", "Block" }, "SpecialAbility", "Pause");

        PlayerStateMachine player = root.AddComponent<PlayerStateMachine>();
        player.Online = online;
        player.EnemyLayers = 1 << FighterLayer;
        // Ahead of the fighter (local z is its facing), at leg and at arm height.
        player.rightLegAttackPoint = UI.Point("RightLegAttackPoint", root, new Vector3(0f, 0.3f, 0.6f));
        player.leftLegAttackPoint = UI.Point("LeftLegAttackPoint", root, new Vector3(0f, 0.3f, 0.6f));
        player.rightArmAttackPoint = UI.Point("RightArmAttackPoint", root, new Vector3(0f, 1.3f, 0.6f));
        player.leftArmAttackPoint = UI.Point("LeftArmAttackPoint", root, new Vector3(0f, 1.3f, 0.6f));

        foreach (System.Type logic in new[] { typeof(MovementLogic), typeof(JumpLogic), typeof(BlockAttackLogic), typeof(EnduranceLogic), typeof(HitLogic), typeof(RunAttackLogic), typeof(IdleAttackLogic), typeof(AirAttackLogic), typeof(UppercutAttackLogic), typeof(DeathLogic), typeof(TransitionStateController), typeof(PlayerInfo), typeof(PlayerAnimationTriggerController), typeof(PlayerAnimationControllerState) })
        {
            root.AddComponent(logic);
        }
        root.AddComponent<SpecialAbilities>().FighterSpecialAbilitiesInventory = Inventories.FighterAbilities;

        UI.Add<VisualEffect>("HitVFX", root);
        UI.Add<ParticleSystem>("DustJumpVFX", root);
        Hidden(root, "ShieldVFX", "StunVFX", "BarrierVFX", "AgilityVFX", "StrengthLeftVFX", "StrengthRightVFX", "SlowVFX", "SpecialAbilityAvailableVFX", "SpecialAbilityActivationVFX");
        UI.Fill(root.AddComponent<FighterEffectsManager>(), root);

        FighterAudioManager audio = root.AddComponent<FighterAudioManager>();
        audio.AudioSource = root.AddComponent<AudioSource>();
        audio.AttackClip = UI.Clip("Attack", 0.3f);
        audio.HitClip = UI.Clip("Hit", 0.3f);
        audio.ShieldClip = UI.Clip("Shield", 0.3f);
        audio.ActiveShieldClip = UI.Clip("ActiveShield");
        audio.BrokenEnduranceClip = UI.Clip("BrokenEndurance");
        audio.JumpClip = UI.Clip("Jump", 0.3f);
        audio.SpecialAbilityActivationClip = UI.Clip("SpecialAbilityActivation");
        audio.SpecialAbilityAvailableClip = UI.Clip("SpecialAbilityAvailable");

        TeamTag(root.AddComponent<TeamTagManager>(), 2.5f);

        if (online)
        {
            root.AddComponent<NetworkPlayer>();
            root.AddComponent<PhotonAnimatorView>();
            root.AddComponent<StepDownPlatformController>();
            root.AddComponent<RPC_CombatCall>();
            root.AddComponent<NetworkPlayerInstantiateNotifier>();
        }

        // Last, so it plays what the states asked for this frame, as the engine animates after
        // the scripts' Update.
        player.animator = root.AddComponent<Animator>();
        player.animator.runtimeAnimatorController = _fighterAnimations ??= FighterAnimations();
    }

    /// <summary>
    /// The states the fighter states check by name, with the triggers and bools that
    /// PlayerAnimationTriggerController and PlayerAnimationControllerState set. Each attack clip
    /// shows its attack point when it starts, which the attack states hide on contact.
    /// </summary>
    private static RuntimeAnimatorController FighterAnimations()
    {
        RuntimeAnimatorController c = new RuntimeAnimatorController();
        c.AddState("Idle", 1f);
        foreach ((string state, string flag) in new[] { ("Walk", "isWalking"), ("Run", "isRunning"), ("Jump", "isJumping"), ("DoubleJump", "isDoubleJumping"), ("Dash", "isDashing"), ("Climbing", "isClimbing"), ("Falling", "isFalling"), ("BlockAttack", "isBlockAttack") })
        {
            c.AddState(state, 1f, whileBool: flag);
        }
        foreach ((string attack, float length, string point) in new[] { ("RunAttack", 0.6f, "RightLegAttackPoint"), ("FrontAttack_Combo1", 0.25f, "RightArmAttackPoint"), ("FrontAttack_Combo2", 0.25f, "LeftArmAttackPoint"), ("FrontAttack_Combo3", 0.5f, "RightLegAttackPoint"), ("UppercutAttack", 0.5f, "LeftArmAttackPoint"), ("AirAttackDown_Combo1", 0.5f, "RightLegAttackPoint") })
        {
            c.AddState(attack, length, trigger: attack).Shows = new[] { point };
        }
        c.AddState("Hit_Front", 0.4f, trigger: "Hit_Front");
        c.AddState("KnockDown_Front", 0.6f, trigger: "KnockDown_Front");
        c.AddState("StandUp_BellyUp_Rolling", 0.6f, after: "KnockDown_Front");
        c.AddState("KnockDown_High", 0.8f, trigger: "KnockDown_High");
        c.AddState("StandUp_BellyUp", 0.6f, after: "KnockDown_High");
        c.AddState("StunHit", 1.5f, trigger: "StunHit");
        c.AddState("StandUp_BellyUp", 0.6f, after: "StunHit");
        return c;
    }
}
