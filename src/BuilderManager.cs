/*
 * Central component of a builder that caches references to its sibling components, which
 * RequireComponent guarantees exist, so the other builder scripts can reach each other through it.
 * It holds the shared state they read: the team number, the CanInteract lock and the Online flag
 * that decides whether they send Photon RPCs. SetupPlayer applies a player's chosen setup to those
 * components, and SetupPlayerRefs hands the special abilities their enemy targets.
 */
using Photon.Pun;
using UnityEngine;
using UnityEngine.InputSystem;

[RequireComponent(typeof(PlayerInput))]
[RequireComponent(typeof(Animator))]
[RequireComponent(typeof(BuilderMovementController))]
[RequireComponent(typeof(BuilderSpecialAbilities))]
[RequireComponent(typeof(BuilderBuildLogic))]
[RequireComponent(typeof(PlayerInfo))]
[RequireComponent(typeof(TeamTagManager))]
[RequireComponent(typeof(BuilderEffectsManager))]
[RequireComponent(typeof(BuilderAudioManager))]
public class BuilderManager : MonoBehaviourPun
{
    [HideInInspector] public PlayerInput PlayerInput;
    [HideInInspector] public Animator Animator;

    [HideInInspector] public BuilderMovementController MovementController;
    [HideInInspector] public BuilderSpecialAbilities SpecialAbilities;
    [HideInInspector] public BuilderBuildLogic BuildLogic;
    [HideInInspector] public PlayerInfo PlayerInfo;
    [HideInInspector] public TeamTagManager TeamTagManager;
    [HideInInspector] public BuilderEffectsManager EffectsManager;
    [HideInInspector] public BuilderAudioManager AudioManager;

    public int Team;

    /// <summary>
    /// Movement and dash input, but for a released stick, are ignored and the builder stands while
    /// this is false; Lock and Unlock toggle it.
    /// </summary>
    public bool CanInteract;

    /// <summary>
    /// Read in Awake by this and other components, so it has to be set before Awake runs, for
    /// example on the prefab.
    /// </summary>
    public bool Online;

    private void Awake()
    {
        PlayerInput = GetComponent<PlayerInput>();
        Animator = GetComponent<Animator>();

        MovementController = GetComponent<BuilderMovementController>();
        SpecialAbilities = GetComponent<BuilderSpecialAbilities>();
        BuildLogic = GetComponent<BuilderBuildLogic>();
        PlayerInfo = GetComponent<PlayerInfo>();
        TeamTagManager = GetComponent<TeamTagManager>();
        Animator = GetComponent<Animator>();
        EffectsManager = GetComponent<BuilderEffectsManager>();
        AudioManager = GetComponent<BuilderAudioManager>();

        // On a remote copy of an online builder, input is switched off so local devices only drive
        // the builder this client owns.
        if (Online && !photonView.IsMine)
        {
            PlayerInput.enabled = false;
        }
    }

    private void OnPause()
    {
        // Looks up the scene's VersusGameManager at each pause press rather than caching it.
        FindObjectOfType<VersusGameManager>().PauseGame();
    }

    public void Lock()
    {
        CanInteract = false;
    }

    public void Unlock()
    {
        CanInteract = true;
    }

    public void SetupPlayer(PlayerData playerData)
    {
        // The cast throws if the player's Setup is not a BuilderSetup, before any component has
        // been changed.
        BuilderSetup builderSetup = (BuilderSetup)playerData.Setup;

        PlayerInfo.PlayerData = playerData;

        SpecialAbilities.SetSpecialAbility(builderSetup.SpecialAbility);

        TeamTagManager.SetColor(playerData.TeamColor);

        Team = playerData.Team;

        // Replaces the three platform slots; their cooldown clocks carry over, as
        // BuilderBuildLogic.SetPlatformTypes keeps activation times.
        BuildLogic.SetPlatformTypes(builderSetup.PrimaryPlatform, builderSetup.SecondaryPlatform, builderSetup.TertiaryPlatform);
    }

    public void SetupPlayerRefs(GameObject enemyFighter, GameObject enemyBuilder, GameObject allyFighter)
    {
        SpecialAbilities.EnemyFighterRef = enemyFighter;
        SpecialAbilities.EnemyBudRef = enemyBuilder;
    }
}
