/*
 * Holds a fighter's run, dash and stamina settings and turns input system callbacks into movement
 * flags. Stamina regenerates every frame toward MaxStamina, and OnDash spends DashStaminaCost for
 * each accepted press. OnMove stores the stick vector and tests its horizontal part against two
 * thresholds. The PlayerStateMachine on the same object supplies CanInteract for gating.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class MovementLogic : MonoBehaviour
{
    //Run Speed
    public float MovementSpeed = 7.0f;
    public float SpeedMultiplier { get; set; } = 1.0f;

    //Dash Logic
    public float StartDashTime = 0.1f;
    public float DashTime
    {
        get;
        set;
    }
    public bool RequireNewDashPress { get; set; } = false;
    public bool IsDashPressed { get; set; }

    //Stamina Logic
    public float MaxStamina = 100.0f;
    public float Stamina = 100.0f;
    public float StaminaRegenRate = 25f;
    public float DashStaminaCost = 25f;
    public float MinStamina;

    public Vector3 CurrentMovementInput
    {
        get;
        set;
    }

    public bool IsMovementPressed { get; set; }
    public bool IsRunningDetected { get; set; }

    private PlayerStateMachine _playerController;

    private void Awake() {

        // DashTime starts at the full StartDashTime.
        DashTime = StartDashTime;
        _playerController = GetComponent<PlayerStateMachine>();
    }
    private void Update() {
        StaminaRegen();
    }

    //Method which regenerates the stamina points of the player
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
    
    //Input Actions
    private void OnDash(InputValue value)
    {

        if(!_playerController.CanInteract) return;
        // With too little stamina the callback is dropped and IsDashPressed keeps its last value;
        // at 30 stamina and a cost of 25, one press leaves 5 and a second press is refused.
        if(Stamina >= DashStaminaCost)
        {
            IsDashPressed = value.Get<float>() == 1.0f;
            if(IsDashPressed)
            {
                Stamina -= DashStaminaCost;
                RequireNewDashPress = false;
            }
        }
    }
    private void OnMove(InputValue value = null)
    {
        // While locked only a release counts, so the fighter does not run on after the lock.
        if(!_playerController.CanInteract && value.Get<Vector2>().magnitude > 0) return;
        CurrentMovementInput = value.Get<Vector2>();
        // An x of 0.3 counts as pressed but not as running; pressed needs a magnitude above 0.2
        // and running needs one above 0.5.
        IsMovementPressed = CurrentMovementInput.x != 0f  && Mathf.Abs(CurrentMovementInput.x) > 0.2f;
        IsRunningDetected = Mathf.Abs(CurrentMovementInput.x) > 0.5f;
    }
}
