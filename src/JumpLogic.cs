/*
 * Holds a fighter's jump parameters and jump input. In Awake,
 * CharacterControllerUtils.SetupJumpVariables fills the jump gravity and initial velocity by ref
 * from the constants 0.75 and 3. OnJump, called by the input system, records whether jump is held
 * and clears RequireNewJumpPress on each press.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class JumpLogic : MonoBehaviour
{
    private float _initialJumpVelocity;
    public float InitialJumpVelocity
    {
        get => _initialJumpVelocity;
        set => _initialJumpVelocity = value;
    }
    private float _jumpGravity;
    public float JumpGravity
    {
        get => _jumpGravity;
        set => _jumpGravity = value;
    }
    public float JumpMultiplier { get; set; } = 1.0f;
    public bool IsJumpPressed { get; set;}
    public bool RequireNewJumpPress { get; set; } = true;
    public bool HasJumped { get; set; } = false;
    public bool HasDoubleJumped { get; set; } = false;

    private PlayerStateMachine _playerController;


    private void Awake() {
        _playerController = GetComponent<PlayerStateMachine>();
        CharacterControllerUtils.SetupJumpVariables(ref _jumpGravity, ref _initialJumpVelocity, 0.75f, 3f);
    }

    private void Update() {
    }
    //Input Actions
    private void OnJump(InputValue value)
    {
        
        // While locked only a release counts, so the jump is not left held after the lock.
        if(!_playerController.CanInteract && value.Get<float>() == 1.0f) return;
        
        // Only an exact 1 counts as pressed, so any release writes false.
        IsJumpPressed = value.Get<float>() == 1.0f;
        if(IsJumpPressed)
        {
            RequireNewJumpPress = false;
        }
    }
}
