/*
 * Moves the builder on a plane with a CharacterController, driven by input messages that store a
 * velocity which Update applies each frame. Update also snaps the builder back to its starting
 * depth and above the arena's lower limit, turns it to face left or right, runs the timed dash and
 * regenerates stamina. A dash spends stamina on press and, for StartDashTime seconds, replaces the
 * walking velocity with a faster one in the input direction. While stunned, Update skips all of
 * this, including stamina regeneration.
 */
using Photon.Pun;
using UnityEngine;
using UnityEngine.InputSystem;

public class BuilderMovementController : MonoBehaviourPun
{
    #region Movement
    [Header("Movement")]
    public float DashSpeed = 40;
    public float StartDashTime = 0.25f;
    public float Speed = 5;
    public float SpeedMultiplier = 1;
    private Quaternion _currentRotation = Quaternion.identity;

    [Header("Stamina")]
    public float Stamina = 100;
    public float DashStaminaCost = 25f;
    public float MaxStamina = 100f;
    public float StaminaRegenRate = 25f;

    private CharacterController _characterController;
    private Transform _transform;

    private Vector2 _currentMovementInput;
    private Vector3 _currentMovement;

    private bool _isDashPressed = false;
    private float _dashTime;
    private bool _requireNewDashPressed;

    public bool IsMovementPressed { get; set; }

    public bool IsStunned = false;

    public BuilderManager BuilderManager;

    private Quaternion lookLeft;
    private Quaternion lookRight;

    #endregion

    #region Other
    public float MinStamina = 0f;
    /// <summary>
    /// Depth captured in Start; UpdatePositionZ keeps the builder within 0.01 of it.
    /// </summary>
    private float _zPosition;
    #endregion
    private void Awake()
    {
        _characterController = GetComponent<CharacterController>();
        _dashTime = StartDashTime;
        BuilderManager = GetComponent<BuilderManager>();

        lookLeft = Quaternion.Euler(0f, -90f, 0f);
        lookRight = Quaternion.Euler(0f, 90f, 0f);

        _currentRotation = transform.rotation;

        _transform = GetComponent<Transform>();
    }

    private void Start()
    {
        _zPosition = transform.position.z;
    }

    private void OnMove(InputValue value)
    {
        // While locked only a release counts, so the builder does not move on after the lock.
        if (!BuilderManager.CanInteract && value.Get<Vector2>().magnitude > 0) return;

        _currentMovementInput = value.Get<Vector2>();

        // Example: stick (0.5, 0) with Speed 5 and SpeedMultiplier 2 gives 5 units per second on
        // x; a later multiplier change takes effect only at the next move input.
        _currentMovement.x = _currentMovementInput.x * Speed * SpeedMultiplier;
        _currentMovement.y = _currentMovementInput.y * Speed * SpeedMultiplier;
        _currentMovement.z = 0;

        IsMovementPressed = _currentMovementInput.x != 0 || _currentMovementInput.y != 0;
    }

    private void handlePosition()
    {
        if (IsMovementPressed && BuilderManager.CanInteract)
        {
            // Velocity is stored per input event, so the builder keeps moving while the stick is
            // held even when no new events arrive.
            _characterController.Move(_currentMovement * Time.deltaTime);
        }
    }

    private void UpdatePositionZ()
    {
        if (transform.position.z < (_zPosition - 0.01) || transform.position.z > (_zPosition + 0.01))
        {
            Debug.Log("REPOSITIONING");
            // The controller is disabled around the teleport because an enabled
            // CharacterController can overwrite a direct transform change.
            _characterController.enabled = false;
            transform.position = new Vector3(transform.position.x, transform.position.y, _zPosition);
            _characterController.enabled = true;
        }
    }

    private void UpdatePositionY()
    {
        // Builders at or below the lower arena limit are lifted to 0.1 above it, so they cannot
        // fall out of the arena.
        if (transform.position.y <= ArenaLimitManager.Instance.DownLimit.position.y)
        {
            _characterController.enabled = false;
            transform.position = new Vector3(transform.position.x, (ArenaLimitManager.Instance.DownLimit.position.y + 0.1f), transform.position.z);
            _characterController.enabled = true;
        }
    }

    private void HandleRotation()
    {
        Vector3 currentMovInput = _currentMovementInput.normalized;

        if (IsMovementPressed)
        {
            // Facing only changes on a nonzero horizontal velocity; purely vertical input keeps
            // the last left or right facing.
            if (_currentMovement.x < 0)
            {
                _currentRotation = lookLeft;
            }
            else if (_currentMovement.x > 0)
            {
                _currentRotation = lookRight;
            }

            Quaternion targetRotation = Quaternion.LookRotation(_currentMovement - currentMovInput);
            // Only the yaw of the look rotation is replaced with the left or right facing; pitch
            // and roll come from the movement direction.
            targetRotation = Quaternion.Euler(targetRotation.eulerAngles.x, _currentRotation.eulerAngles.y, targetRotation.eulerAngles.z);
            // Slerping by 10 times the frame time turns the builder gradually instead of snapping.
            transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Time.deltaTime * 10f);
        }
    }

    private void Update()
    {
        if (IsStunned) return;

        handlePosition();
        UpdatePositionZ();
        UpdatePositionY();
        HandleRotation();

        HandleDash();
        StaminaRegen();
    }

    private void OnDash(InputValue value)
    {
        if (!BuilderManager.CanInteract) return;

        if (Stamina >= DashStaminaCost)
        {

            // The dash action reads 1 on press and 0 on release, so a release also clears the
            // pressed flag, but only while stamina covers the cost.
            _isDashPressed = value.Get<float>() == 1;
            if (_isDashPressed)
            {
                // Stamina is paid at press time, whether or not the dash then moves the builder.
                Stamina -= DashStaminaCost;
                _requireNewDashPressed = false;
            }
        }

    }

    /// <summary>
    /// Clamps stamina up to MinStamina, adds regeneration, then clamps down to MaxStamina; example:
    /// at a rate of 25 per second, 75 stamina returns to 100 in about one second.
    /// </summary>
    public void StaminaRegen()
    {
        if (Stamina < MinStamina)
        {
            Stamina = MinStamina;
        }

        if (Stamina < MaxStamina)
        {
            Stamina += StaminaRegenRate * Time.deltaTime;
        }

        if (Stamina > MaxStamina)
        {
            Stamina = MaxStamina;
        }
    }

    private void HandleDash()
    {
        if (!BuilderManager.CanInteract) return;

        if (_isDashPressed && !_requireNewDashPressed)
        {
            // Example: with StartDashTime 0.25 at 60 frames per second, the dash velocity is held
            // for about 15 frames.
            if (_dashTime > 0)
            {
                _dashTime -= Time.deltaTime;
                Vector3 currentMovInput = _currentMovementInput.normalized;

                // Normalized input makes dash speed the same for a light or full stick push; with
                // no input held, the dash moves nothing.
                _currentMovement = currentMovInput * DashSpeed;
            }
            else if (_dashTime <= 0)
            {
                // After the dash, speed returns to walking speed without SpeedMultiplier until the
                // next move input recomputes it.
                _currentMovement.x = _currentMovementInput.x * Speed;
                _currentMovement.y = _currentMovementInput.y * Speed;
                // Blocks repeated dashes from one press until OnDash sees a new press and clears
                // this flag.
                _requireNewDashPressed = true;
                _dashTime = StartDashTime;
            }
        }
    }
}
