using UnityEngine;

/// <summary>
/// The earlier character: PlayerMovementController, PlayerAnimationController, PlayerJumpController
/// and PlayerCombatController on one object, moved by its PlayerInput (Move, Jump) and punching with
/// the generated PlayerInputActions (Attack); it carries a team tag and a label facing the camera.
/// </summary>
public static partial class Prefabs
{
    /// <summary>The layer of what the character's punches push.</summary>
    public const int EnemyLayer = 9;

    private static GameObject _character;

    public static GameObject Character => _character ??= EngineHost.BuildPrefab("Character", root =>
    {
        CharacterController controller = root.AddComponent<CharacterController>();
        controller.center = new Vector3(0f, 1f, 0f);

        RuntimeAnimatorController states = new RuntimeAnimatorController();
        states.AddState("Idle", 1f);
        states.AddState("Punch", 0.5f, trigger: "Punch_Attack");
        states.AddState("DoubleJump", 1f, whileBool: "isDoubleJumping");
        states.AddState("Jump", 1f, whileBool: "isJumping");
        states.AddState("Run", 1f, whileBool: "isRunning");
        states.AddState("Walk", 1f, whileBool: "isWalking");
        root.AddComponent<Animator>().runtimeAnimatorController = states;

        root.AddComponent<PlayerMovementController>();
        root.AddComponent<PlayerAnimationController>();
        root.AddComponent<PlayerJumpController>();
        PlayerCombatController combat = root.AddComponent<PlayerCombatController>();
        combat._attackPoint = UI.Point("AttackPoint", root, new Vector3(0f, 1f, 1f));
        combat.enemyLayers = 1 << EnemyLayer;
        Actions(root, "Player", new[] { "Move", "Jump" });
        TeamTag(root.AddComponent<TeamTagManager>(), 2.5f);
        UI.Object("Label", root, typeof(LookAtCamera)).transform.localPosition = new Vector3(0f, 2f, 0f);
    });
}
