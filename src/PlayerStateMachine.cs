/*
 * Central component of a fighter. Awake gathers the sibling logic, input, network and presentation
 * components, builds the state factory and enters the Grounded root state. Each frame it first
 * pins the object to z = 0, then runs the offline or online flow chosen once in Awake. Both flows
 * update the state tree and move the CharacterController by the speeds the states left in
 * CurrentMovementX and CurrentMovementY. Input callbacks record attack presses and pause, and Lock
 * and Unlock gate the input handlers of this and the sibling logic components through CanInteract.
 */
using System;
using UnityEngine;
using UnityEngine.InputSystem;
using Photon.Pun;

public class PlayerStateMachine : PlayerStateMachineData
{
    
    /// <summary>
    /// Read only in Awake to choose the update flow, so it must be set before Awake runs, for
    /// example in the inspector.
    /// </summary>
    public bool Online = false;
    public bool IsHitState = false;
    /// <summary>
    /// Holds OnlineUpdate or OfflineUpdate; Update calls it every frame.
    /// </summary>
    private Flow _flow;
    private delegate void Flow();
    public float GroundedGravity { get; set; } = -0.05f;

    public float AttackRange = 0.5f;    //the range of the normal and spell attack hitbox collider

    //Char controller logic
    public bool CanInteract = false;   //check whether the player can move or not (e.g at the start of the game) - disables the input system
    /// <summary>
    /// Reused every frame, with z forced to 0 so the fighter moves only in the x-y plane.
    /// </summary>
    private Vector3 _appliedMovement;
    public LayerMask EnemyLayers;   //enemy controller layers
    //Static states logic
    public JumpLogic JumpLogic { get; set; }
    public EnduranceLogic EnduranceLogic { get; set; }
    public SpecialAbilities SpecialAbilities { get; set; }
    public HitLogic HitLogic { get; set; }
    public MovementLogic MovementLogic { get; set; }
    public AirAttackLogic AirAttackLogic { get; set; }
    public IdleAttackLogic IdleAttackLogic { get; set; }
    public UppercutAttackLogic UppercutAttackLogic { get; set; }
    public RunAttackLogic RunAttackLogic { get; set; }
    public BlockAttackLogic BlockLogic { get; set; }
    public DeathLogic DeathLogic { get; set; }
    public TransitionStateController Trans { get; set; }

    public PlayerStateFactory States { get; set; }
    public PlayerBaseState CurrentState { get; set; }



    public PlayerInput PlayerInput { get; set; }
    public CharacterController CharacterController { get; set; }
    public NetworkPlayer NetworkPlayer { get; set; }
    public PlayerInfo PlayerInfo { get; set; }
    public TeamTagManager TeamTagManager { get; set; }
    public FighterEffectsManager EffectsManager { get; set; }
    public FighterAudioManager AudioManager { get; set; } 
    

    public float CurrentMovementX { get; set; }
    public float CurrentMovementY { get; set; }
    public float AppliedMovementY { get; set; }
    public float AppliedMovementX { get; set; }

    //Ledge Grabbed
    public bool IsLedgeGrabbed { get; set; } = false;
    public Collider[] HitEnemies { get; set; }
    public PlayerStateMachine EnemyController { get; set; }
    public int AttackInputCounter { get; set; } = 0;

    public bool RequireNewAttackPressed { get; set; } = true;
    private void Awake()
    {
        JumpLogic = GetComponent<JumpLogic>();
        EnduranceLogic = GetComponent<EnduranceLogic>();
        SpecialAbilities = GetComponent<SpecialAbilities>();
        HitLogic = GetComponent<HitLogic>();
        MovementLogic = GetComponent<MovementLogic>();
        BlockLogic = GetComponent<BlockAttackLogic>();
        RunAttackLogic = GetComponent<RunAttackLogic>();
        UppercutAttackLogic = GetComponent<UppercutAttackLogic>();
        IdleAttackLogic = GetComponent<IdleAttackLogic>();
        AirAttackLogic = GetComponent<AirAttackLogic>();
        DeathLogic = GetComponent<DeathLogic>();

        PlayerInput = GetComponent<PlayerInput>();
        NetworkPlayer = GetComponent<NetworkPlayer>();
        Trans = GetComponent<TransitionStateController>();
        AnimatorTriggerController = GetComponent<PlayerAnimationTriggerController>();
        animator = GetComponent<Animator>();
        CharacterController = GetComponent<CharacterController>();
        PlayerInfo = GetComponent<PlayerInfo>();
        TeamTagManager = GetComponent<TeamTagManager>();
        EffectsManager = GetComponent<FighterEffectsManager>();
        AudioManager = GetComponent<FighterAudioManager>();

        _appliedMovement = Vector3.zero;
        // The factory and the first root state are created after every reference above is
        // assigned, so the Grounded state's entry can read them.
        States = new PlayerStateFactory(this);
        CurrentState = States.Grounded();
        CurrentState.EnterStates();

        if(Online) 
            _flow = OnlineUpdate;
        else 
            _flow = OfflineUpdate;

        // Copies owned by another client take no local input.
        if(Online && !photonView.IsMine)
            PlayerInput.enabled = false;
    }



    void Update()
    {
        UpdatePositionZ();
        _flow();
    }
    private void OnlineUpdate()
    {
        // The owner always simulates; a remote copy also runs its states while it is in the hit
        // state and not receiving data from NetworkPlayer.
        if(photonView.IsMine || (!NetworkPlayer.ReceiveData && IsHitState))
        {
            CurrentState.UpdateStates();
            AppliedMovementX = CurrentMovementX;
            AppliedMovementY = CurrentMovementY;
            _appliedMovement.x = CurrentMovementX;
            _appliedMovement.y = AppliedMovementY;
            _appliedMovement.z = 0f;
            // The state speeds are per second, so a CurrentMovementX of 7 over a 0.02 s frame
            // moves 0.14 units.
            CharacterController.Move(_appliedMovement * Time.deltaTime);
        }
    }

    private void OfflineUpdate()
    {
        CurrentState.UpdateStates();
        AppliedMovementX = CurrentMovementX;
        AppliedMovementY = CurrentMovementY;
        _appliedMovement.x = CurrentMovementX;
        _appliedMovement.y = AppliedMovementY;
        _appliedMovement.z = 0f;
        CharacterController.Move(_appliedMovement * Time.deltaTime);
    }

    private void OnAttack(InputValue value)
    {
        if(!CanInteract) return;
        // Only an exact 1 counts as a press; each press increments AttackInputCounter and clears
        // RequireNewAttackPressed, while a release only clears IsAttackPressed.
        IsAttackPressed = value.Get<float>() == 1.0f;
        if(IsAttackPressed)
        {
            RequireNewAttackPressed = false;
            AttackInputCounter ++;
        }

    }

    private void OnPause()
    {
        // Uses the first VersusGameManager found in the scene, and unlike the other handlers is
        // not gated by CanInteract.
        FindObjectOfType<VersusGameManager>().PauseGame();
    }

    //Draw attack range in editor for better debugging purposes
    private void OnDrawGizmosSelected()
    {
        if(rightLegAttackPoint != null)
        {
            Gizmos.DrawWireSphere(rightLegAttackPoint.position, AttackRange);

        }
        if(rightArmAttackPoint != null)
        {
            Gizmos.DrawWireSphere(rightArmAttackPoint.position, AttackRange);
        }
        if(leftArmAttackPoint != null)
        {
            Gizmos.DrawWireSphere(leftArmAttackPoint.position, AttackRange);
        }
        if(leftLegAttackPoint != null)
        {
            Gizmos.DrawWireSphere(leftLegAttackPoint.position, AttackRange);
        }
    }

    public void Lock()
    {
        CanInteract = false;
    } 
    public void Unlock() 
    {
        CanInteract = true;
    }

    private void UpdatePositionZ()
    {
        // Allows drift of up to 0.01 on either side of 0 before correcting.
        if(transform.position.z > 0.01f || transform.position.z < -0.01f)
        {
            // The CharacterController is disabled around the write because an enabled one can
            // override a direct change to the transform.
            CharacterController.enabled = false;
            transform.position = new Vector3(transform.position.x, transform.position.y, 0f);
            CharacterController.enabled = true;
        }
    }
    public void SetupPlayer(PlayerData playerData)
    {
        // The cast throws if Setup is not a FighterSetup.
        FighterSetup setup = (FighterSetup)playerData.Setup;
        PlayerInfo.PlayerData = playerData;
        SpecialAbilities.SetSpecialAbility(setup.SpecialAbility);
        TeamTagManager.SetColor(playerData.TeamColor);
    }
    public void SetupPlayerRefs(GameObject enemyFighter, GameObject enemyBuilder, GameObject allyBuilder)
    {
        // Passes the enemy fighter and enemy builder to SpecialAbilities.
        SpecialAbilities.EnemyFighterRef = enemyFighter;
        SpecialAbilities.EnemyBudRef = enemyBuilder;
    }
}
