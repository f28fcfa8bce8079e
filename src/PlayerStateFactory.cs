/// <summary>
/// Builds every fighter state once and hands back the same object each time, so a state keeps its
/// fields between visits. Sub-states are built first, because a root state picks its sub-state
/// from this factory when it is built.
/// </summary>
public class PlayerStateFactory
{
    /// <summary>
    /// The state machine that every state here is built around; it is passed, with this factory, to
    /// each state's constructor.
    /// </summary>
    private PlayerStateMachine _context;

    // Sub-states
    private PlayerBaseState _idle;
    private PlayerBaseState _walk;
    private PlayerBaseState _run;

    // Root states
    private PlayerBaseState _grounded;
    private PlayerBaseState _jump;
    private PlayerBaseState _doubleJump;
    private PlayerBaseState _falling;
    private PlayerBaseState _climbing;
    private PlayerBaseState _dash;
    private PlayerBaseState _runAttack;
    private PlayerBaseState _idleCombo1Attack;
    private PlayerBaseState _idleCombo2Attack;
    private PlayerBaseState _idleCombo3Attack;
    private PlayerBaseState _uppercutAttack;
    private PlayerBaseState _airCombo1Attack;
    private PlayerBaseState _blockAttack;
    private PlayerBaseState _stunState;
    private PlayerBaseState _hitByIdleAttack;
    private PlayerBaseState _hitByRunAttack;
    private PlayerBaseState _hitByUppercutAttack;

    /// <summary>
    /// Each call builds a fresh set of states, so state machines that each have their own factory
    /// never share a state object or its fields.
    /// </summary>
    public PlayerStateFactory(PlayerStateMachine currentContext)
    {
        // The context is set first so that every state constructor below receives it.
        _context = currentContext;

        // This factory is handed out while its constructor is still running, so an accessor called
        // from a state's constructor returns null for any field not yet assigned. For example,
        // Grounded() called from PlayerIdleState's constructor would get null, because _grounded
        // is assigned later.
        _idle = new PlayerIdleState(_context, this);
        _walk = new PlayerWalkState(_context, this);
        _run = new PlayerRunState(_context, this);

        // If a state's constructor looks up another state, that other state must be assigned above
        // it.
        _grounded = new PlayerGroundedState(_context, this);
        _jump = new PlayerJumpState(_context, this);
        _doubleJump = new PlayerDoubleJumpState(_context, this);
        _falling = new PlayerFallingState(_context, this);
        _climbing = new PlayerClimbingState(_context, this);
        _dash = new PlayerDashState(_context, this);
        _runAttack = new PlayerRunAttackState(_context, this);
        _idleCombo1Attack = new PlayerIdleAttack_Combo1_State(_context, this);
        _idleCombo2Attack = new PlayerIdleAttack_Combo2_State(_context, this);
        _idleCombo3Attack = new PlayerIdleAttack_Combo3_State(_context, this);
        _uppercutAttack = new PlayerIdleAttack_Uppercut1_State(_context, this);
        _airCombo1Attack = new PlayerAirAttack_Combo1_State(_context, this);
        _blockAttack = new BlockAttackState(_context, this);
        _stunState = new PlayerStunState(_context, this);
        _hitByIdleAttack = new HitByIdleAttackState(_context, this);
        _hitByRunAttack = new HitByRunAttackState(_context, this);
        _hitByUppercutAttack = new HitByUppercutAttackState(_context, this);
    }

    /// <summary>
    /// The accessors only read the fields, and nothing assigns them after the constructor. A
    /// transition therefore allocates nothing and always gets the instance built above.
    /// </summary>
    public PlayerBaseState Idle() => _idle;
    public PlayerBaseState Walk() => _walk;
    public PlayerBaseState Run() => _run;
    public PlayerBaseState Grounded() => _grounded;
    public PlayerBaseState Jump() => _jump;
    public PlayerBaseState DoubleJump() => _doubleJump;
    public PlayerBaseState Falling() => _falling;
    public PlayerBaseState Climbing() => _climbing;
    public PlayerBaseState Dash() => _dash;
    public PlayerBaseState RunAttack() => _runAttack;
    public PlayerBaseState IdleCombo1Attack() => _idleCombo1Attack;
    public PlayerBaseState IdleCombo2Attack() => _idleCombo2Attack;
    public PlayerBaseState IdleCombo3Attack() => _idleCombo3Attack;
    public PlayerBaseState UppercutAttack() => _uppercutAttack;
    public PlayerBaseState AirCombo1Attack() => _airCombo1Attack;
    public PlayerBaseState BlockAttack() => _blockAttack;
    public PlayerBaseState StunState() => _stunState;
    public PlayerBaseState HitByIdleAttack() => _hitByIdleAttack;
    public PlayerBaseState HitByRunAttack() => _hitByRunAttack;
    public PlayerBaseState HitByUppercutAttack() => _hitByUppercutAttack;
}
