/*
 * Builds the builder prefab in an offline and an online variant, plus one prefab per platform
 * type, each on first request and cached in static fields so that later calls return the same
 * object. Builder and Platform hand a build callback to EngineHost.BuildPrefab. BuildBuilder wires
 * input, animator, managers, effects, audio and team tag, adding the network components only
 * online. BuildPlatform gives each platform a solid collider on PlatformLayer and two trigger
 * children. Building a builder reads Inventories.Platforms, which asks Platform for every type's
 * prefab.
 */
using System.Collections.Generic;
using Photon.Pun;
using UnityEngine;

/// <summary>
/// The builder (MagicBud) prefab, offline and online, the platform prefabs, one per type, and the
/// marker shown where a platform cannot be built.
/// </summary>
public static partial class Prefabs
{
    /// <summary>
    /// The layer of placed platforms: the PlatformManager's placing mask holds it.
    /// </summary>
    public const int PlatformLayer = 6;

    /// <summary>
    /// Slot 0 holds the offline builder and slot 1 the online one, as chosen in Builder.
    /// </summary>
    private static readonly GameObject[] _builders = new GameObject[2];
    private static readonly Dictionary<PlatformData.PlatformType, GameObject> _platforms = new Dictionary<PlatformData.PlatformType, GameObject>();
    private static GameObject _platformNotBuildable;

    /// <summary>
    /// The online one is a Resources prefab under its name, as PhotonNetwork.Instantiate loads it.
    /// </summary>
    public static GameObject Builder(bool online)
    {
        // Both variants are built under the name "MagicBud"; only the online one is registered as
        // a resource.
        int i = online ? 1 : 0;
        if (_builders[i] == null)
        {
            GameObject prefab = EngineHost.BuildPrefab("MagicBud", root => BuildBuilder(root, online));
            _builders[i] = online ? Resource(prefab) : prefab;
        }
        return _builders[i];
    }

    public static GameObject Platform(PlatformData.PlatformType type)
    {
        if (!_platforms.TryGetValue(type, out GameObject prefab))
        {
            prefab = EngineHost.BuildPrefab("Platform" + type, root => BuildPlatform(root, type));
            _platforms[type] = prefab;
        }
        return prefab;
    }

    /// <summary>
    /// Built on first read; later reads return the same half-transparent red marker.
    /// </summary>
    public static GameObject PlatformNotBuildable => _platformNotBuildable ??= EngineHost.BuildPrefab("PlatformNotBuildable", root =>
    {
        root.AddComponent<PlatformNotBuildable>();
        root.AddComponent<SpriteRenderer>().color = new Color(1f, 0f, 0f, 0.5f);
    });

    private static void BuildBuilder(GameObject root, bool online)
    {
        CharacterController controller = root.AddComponent<CharacterController>();
        controller.radius = 0.5f;
        controller.height = 1f;

        // Move and Dash are value actions; the other five are buttons.
        Actions(root, "Builder", new[] { "Move", "Dash" }, "BuildPrimary", "BuildSecondary", "BuildTertiary", "SpecialAbility", "Pause");

        RuntimeAnimatorController animations = new RuntimeAnimatorController();
        animations.AddState("Idle", 1f);
        // Move plays while isMoving is set, otherwise Idle.
        animations.AddState("Move", 1f, whileBool: "isMoving");
        root.AddComponent<Animator>().runtimeAnimatorController = animations;

        BuilderManager manager = root.AddComponent<BuilderManager>();
        manager.Online = online;
        // These components are fetched rather than added, so they must already be on root once
        // BuilderManager is added. The first read of Inventories.Platforms builds every platform
        // prefab.
        root.GetComponent<BuilderBuildLogic>().PlatformsInventory = Inventories.Platforms;
        root.GetComponent<BuilderSpecialAbilities>().BuilderSpecialAbilitiesInventory = Inventories.BuilderAbilities;
        root.AddComponent<BuilderAnimationController>();

        // Created before UI.Fill so that they exist under root when it runs.
        Hidden(root, "StunVFX", "DestructionVFX", "SuperSpeedVFX", "RefuelVFX", "SpecialAbilityAvailableVFX", "SpecialAbilityActivationVFX", "DestroyPlatformVFX");
        UI.Fill(root.GetComponent<BuilderEffectsManager>(), root);

        BuilderAudioManager audio = root.GetComponent<BuilderAudioManager>();
        audio.AudioSource = root.AddComponent<AudioSource>();
        // Not playing on awake, so the clips sound only when played.
        audio.AudioSource.playOnAwake = false;
        audio.NoFuelClip = UI.Clip("NoFuel");
        audio.SpecialAbilityActivationClip = UI.Clip("SpecialAbilityActivation");
        audio.SpecialAbilityAvailableClip = UI.Clip("SpecialAbilityAvailable");

        TeamTag(root.GetComponent<TeamTagManager>(), 2f);

        if (online)
        {
            root.AddComponent<PhotonView>();
            root.AddComponent<NetworkPlayer>();
            root.AddComponent<NetworkPlayerInstantiateNotifier>();
        }
    }

    /// <summary>
    /// A solid box of the size PlatformManager checks for the type, its flag, and the trigger
    /// boxes above and below that tell of whoever steps on or hits it.
    /// </summary>
    private static void BuildPlatform(GameObject root, PlatformData.PlatformType type)
    {
        root.layer = PlatformLayer;
        // Heavy platforms are 9 wide and every other type is 3; a Heavy box is 9 × 0.3 × 1.5.
        float width = type == PlatformData.PlatformType.Heavy ? 9f : 3f;
        root.AddComponent<BoxCollider>().size = new Vector3(width, 0.3f, 1.5f);

        PlatformController platform = root.AddComponent<PlatformController>();
        platform.platformIcon = UI.Sprite("Platform" + type + "Icon");
        platform.Flag = UI.Object("Flag", root, typeof(Renderer));
        // The solid box spans y from -0.15 to 0.15, so the triggers centred at 0.3 and -0.3 cover
        // the bands from 0.15 to 0.45 above it and from -0.45 to -0.15 below it.
        platform.UpCollider = PlatformTrigger("UpCollider", root, width, 0.3f);
        platform.DownCollider = PlatformTrigger("DownCollider", root, width, -0.3f);
        platform.SpawnEffect = UI.Object("SpawnEffect", root);
        // Hidden before UI.Fill, as for the builder's effects.
        Hidden(root, "DestroyEffect", "AbilityActivationEffect");
        UI.Fill(platform, root);
    }

    private static ColliderEventHandler PlatformTrigger(string name, GameObject root, float width, float y)
    {
        ColliderEventHandler handler = UI.Add<ColliderEventHandler>(name, root);
        BoxCollider trigger = handler.gameObject.AddComponent<BoxCollider>();
        // A trigger only reports overlaps, so the platform's own solid box alone blocks movement.
        trigger.isTrigger = true;
        trigger.center = new Vector3(0f, y, 0f);
        trigger.size = new Vector3(width, 0.3f, 1.5f);
        return handler;
    }
}
