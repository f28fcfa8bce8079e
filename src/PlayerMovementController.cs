using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// Horizontal movement, facing and a jump with double jump driven by Input System messages.
/// </summary>
public class PlayerMovementController : MonoBehaviour
{
    // Movement
    public float Speed = 1.0f;
    private CharacterController _characterController;
    private Animator _animator;

    private Vector3 _currentMovementInput;
    private Vector3 _currentMovement;
    private Vector3 _appliedMovement;
    public bool IsMovementPressed { get; set; }
    public bool IsRunningDetected { get; set; }

    // Jump
    private float _initialJumpVelocity;

    private float _groundedGravity = -0.05f;

    private float _maxJumpHeight = 3f;
    private float _maxJumpTime = 0.75f;
    private float _timeToApex;

    public bool jumpInAir = true;
    public bool IsJumpPressed { get; set; }
    public bool IsJumping { get; set; }
    public bool IsDoubleJumping { get; set; }
    private float _jumpGravity;
    private int _jumpInputCounter;

    void Awake()
    {
        _characterController = GetComponent<CharacterController>();
        setupJumpVariables();
    }

    /* Function Responsible for Listening On Input 
     * In output it shifts the character on Vector3, representing either showing mouse left/right with
     * A/D keyboard character movement or with Joystick left/right
     */
    void OnMove(InputValue value)
    {
        _currentMovementInput = value.Get<Vector2>();

        // Movement
        _currentMovement.x = _currentMovementInput.x * Speed;

        // Only the x axis counts as movement; vertical stick input is ignored here.
        IsMovementPressed = _currentMovementInput.x != 0;

        // Detect Running 
        IsRunningDetected = _currentMovementInput.magnitude > 0.5f;
    }

    void OnJump(InputValue value)
    {
        // Counts presses so the double jump needs a second press instead of a held button.
        IsJumpPressed = value.Get<float>() == 1;

        if (IsJumpPressed)
        {
            _jumpInputCounter++;
        }
    }

    /* This fucntion is responsible for Rotating Character 
     * while moving from left to right and vice versa.
     */
    void handleRotation()
    {
        Vector3 positionToLookAt;

        positionToLookAt.x = _currentMovement.x;
        positionToLookAt.y = 0;
        positionToLookAt.z = _currentMovement.z;

        Quaternion currentRotation = transform.rotation;

        if (IsMovementPressed)
        {
            // The 0.4 dead zone keeps small stick drift from flipping the character.
            if (_currentMovement.x < -0.4f)
            {
                transform.rotation = Quaternion.Euler(new Vector3(0, 270, 0));
            }
            else if (_currentMovement.x > 0.4f)
            {
                transform.rotation = Quaternion.Euler(new Vector3(0, 90, 0));
            }
        }
    }

    /* Handles gravity of the character
     * Regular Euler method wasn't precise enough for gravity,
     * so the applied velocity averages the previous and the new velocity
     * (Verlet-style integration). Falling uses doubled gravity.
     */
    void handleGravity()
    {
        // Releasing jump early counts as falling, applying double gravity and giving a shorter
        // hop.
        bool isFalling = _currentMovement.y <= 0.0f || !IsJumpPressed;
        float multiplier = 2;

        if (_characterController.isGrounded)
        {
            // A small negative value keeps the CharacterController pressed to the ground so
            // isGrounded stays true.
            _currentMovement.y = _groundedGravity;
            _appliedMovement.y = _groundedGravity;
        }
        else if (isFalling)
        {
            float previousYVelocity = _currentMovement.y;
            _currentMovement.y = _currentMovement.y + (_jumpGravity * multiplier * Time.deltaTime);
            // Fall speed is capped at -20 units per second.
            _appliedMovement.y = Mathf.Max((previousYVelocity + _currentMovement.y) * .5f, -20f);
        }
        else
        {
            float previousYVelocity = _currentMovement.y;
            _currentMovement.y = _currentMovement.y + (_jumpGravity * Time.deltaTime);
            _appliedMovement.y = (previousYVelocity + _currentMovement.y) * .5f;
        }
    }

    /* Starts the jump and the double jump,
     * and resets both once the character is grounded again
     */
    void handleJump()
    {
        // jumpInAir lets the first jump start while airborne.
        if (!IsJumping && IsJumpPressed && (_characterController.isGrounded || jumpInAir))
        {
            IsJumping = true;
            _currentMovement.y = _initialJumpVelocity;
            _appliedMovement.y = _initialJumpVelocity;
        }
        else if (IsJumping && IsJumpPressed && !IsDoubleJumping && _jumpInputCounter > 1 && (!_characterController.isGrounded || jumpInAir))
        {
            IsDoubleJumping = true;
            _currentMovement.y = _initialJumpVelocity;
            _appliedMovement.y = _initialJumpVelocity;
        }
        else if (!IsJumpPressed && IsJumping && _characterController.isGrounded)
        {
            IsJumping = false;
            IsDoubleJumping = false;
            _jumpInputCounter = 0;
        }
    }

    // Update is called once per frame
    void Update()
    {
        handleRotation();
        _appliedMovement.x = _currentMovement.x;
        _appliedMovement.z = _currentMovement.z;

        Debug.Log(_appliedMovement.y);

        // Moves with last frame's velocity, then gravity and jump update it for the next frame.
        _characterController.Move(_appliedMovement * Time.deltaTime);
        handleGravity();
        handleJump();
    }

    /// <summary>
    /// With height 3 and jump time 0.75, apex time is 0.375 s, gravity -2*3/0.375² ≈ -42.7 and
    /// initial velocity 2*3/0.375 = 16.
    /// </summary>
    private void setupJumpVariables()
    {
        float timeToApex = _maxJumpTime / 2;
        _jumpGravity = (-2 * _maxJumpHeight) / Mathf.Pow((timeToApex), 2);
        _initialJumpVelocity = (2 * _maxJumpHeight) / timeToApex;
    }
}
