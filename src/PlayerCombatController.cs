/*
 * Turns attack presses into timed punches. Input callbacks record the button state, and Update
 * fires Attack when the cooldown has elapsed and the press is fresh. Attack triggers the punch
 * animation and collects enemies in a sphere at the attack point. Hit then pushes each collected
 * enemy's CharacterController diagonally up and away, every frame, for a short window.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class PlayerCombatController : MonoBehaviour
{
    private float _attackRange = 0.5f;
    public float attackRate = 0.5f;
    public Transform _attackPoint;
    public LayerMask enemyLayers;

    private float _startHitTime = 0.1f;
    private float _hitSpeed = 10;

    private Animator _animator;

    private Collider[] _hitEnemies;
    // Attack control vars
    private bool isPunching;
    private bool requireNewPunchPressed = false;
    private float nextAttackTime = 0f;
    // HitControl 
    private float _hitTime;
    private Vector3 _attackDirection;

    // Player State
    private PlayerStateMachine _player;

    // Player Input 
    public PlayerInputActions PlayerInput { get; set; }

    void Awake()
    {
        PlayerInput = new PlayerInputActions();
        _player = GetComponent<PlayerStateMachine>();

        _hitTime = _startHitTime;
        _animator = GetComponent<Animator>();

        PlayerInput.Fighting.Attack.started += onPunchInput;
        // Both press and release go to one handler, so isPunching follows the button state.
        PlayerInput.Fighting.Attack.canceled += onPunchInput;
    }

    void Start()
    {

    }

    void Update()
    {
        // Punch Control
        if (Time.time >= nextAttackTime && isPunching && !requireNewPunchPressed)
        {
            Attack();
            // The cooldown is the inverse of attackRate, so 0.5 attacks per second means 2 seconds
            // between punches.
            nextAttackTime = Time.time + 1f / attackRate;
        }

        Hit();
    }

    private void onPunchInput(InputAction.CallbackContext context)
    {
        isPunching = context.ReadValueAsButton();
        // Clearing the flag on every callback lets the next press attack, while a held button
        // attacks only once.
        requireNewPunchPressed = false;
    }

    void Attack()
    {
        // Play Attack Animation
        _animator.SetTrigger("Punch_Attack");

        // Detect Enemies that is into attack range
        _hitEnemies = Physics.OverlapSphere(_attackPoint.position, _attackRange, enemyLayers);

        // Ensure that the player needs to press attack button again in order to attack
        requireNewPunchPressed = true;

        // Take hit control
        _attackDirection = transform.forward;
        if (_hitTime <= 0)
        {
            _hitTime = _startHitTime;
        }
    }

    // Will Be Responsible For Applying Hit To Enemies
    void Hit()
    {
        if (_hitEnemies != null && _hitTime > 0)
        {
            _hitTime -= Time.deltaTime;
            foreach (Collider enemy in _hitEnemies)
            {
                // Example: facing +x, each frame moves the enemy by (1, 1, 0) * 10 * deltaTime, so
                // a full 0.1 s window moves it about 1 unit right and 1 unit up.
                enemy.GetComponent<CharacterController>().Move(new Vector3(Normalization(_attackDirection.x), 1) * _hitSpeed * Time.deltaTime);
            }
        }
    }

    /* Use this function to normalize any float value to 1, -1 or 0
     */
    float Normalization(float value)
    {
        if (value > 0)
        {
            return 1;
        }
        else if (value < 0)
        {
            return -1;
        }
        else
        {
            return 0;
        }
    }

    // EDITOR 
    void OnDrawGizmosSelected()
    {
        if (_attackPoint != null)
        {
            Gizmos.DrawWireSphere(_attackPoint.position, _attackRange);
        }
    }

    void OnEnable()
    {
        PlayerInput.Fighting.Enable();
    }

    void OnDisable()
    {
        PlayerInput.Fighting.Disable();
    }
}
