/*
 * Tracks a fighter's block stamina and block input. Stamina regenerates every frame unless the
 * fighter is in the block state, and it drops through StaminaDegen or by a fixed amount through
 * DecreaseStamina, which a remote peer can also call through the Photon RPC. If stamina reaches
 * zero or below while blocking, BrokenBlock is set. The PlayerStateMachine on the same object
 * supplies CanInteract for input gating and the horizontal movement that BlockMovement zeroes.
 */
using UnityEngine;
using Photon.Pun;

public class BlockAttackLogic : MonoBehaviourPun
{
    public PlayerStateMachine Player { get; set; }
    public bool IsBlockPressed { get;set; }
    public float MaxStamina = 100.0f;
    public float Stamina = 100.0f;
    public float StaminaRegenRate = 25f;
    public float StaminaDegenRate = 50f;
    public float MinStamina;
    public float MinStanceStamina = 25f;
    private bool _isActiveShield;

    public bool IsBlockAttackState;
    public bool BrokenBlock;
    private void Awake() {
        Player = GetComponent<PlayerStateMachine>();
    }
    private void Update() {
        StaminaRegen();
    }

    /// <summary>
    /// Clamps stamina to the range MinStamina to MaxStamina around the regen step; at 25 per
    /// second, a 0.02 s frame adds 0.5.
    /// </summary>
    public void StaminaRegen()
    {
        if(!IsBlockAttackState)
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
        
    }

        public void StaminaDegen()
    {
        if (Stamina > MinStamina)
        {
            Stamina -= StaminaDegenRate * Time.deltaTime;
        }
        if (Stamina < MinStamina)
        {
            Stamina = MinStamina;
        }
    }

    public void BlockMovement()
    {
        Player.CurrentMovementX = 0f;
    }


    public void DecreaseStamina(int amount)
    {
        Debug.Log("DecreaseStamina_Function");
        // There is no clamp here, so stamina can go negative; the next regen frame outside the
        // block state lifts it back to MinStamina.
        Stamina -= amount;
        if(Stamina <= 0f && IsBlockAttackState)
        {
            BrokenBlock = true;
            
        }
    }


    [PunRPC]
    public void RPC_DecreaseStamina(int amount)
    {
        Debug.Log("RPC_DecreaseStamina");
        DecreaseStamina(amount);
    }

    //Input Actions
    private void OnBlock(UnityEngine.InputSystem.InputValue value)
    {
        
        if(!Player.CanInteract) return;
        
        // The callback fires on both press and release, and only a value of exactly 1 counts as
        // held.
        IsBlockPressed = value.Get<float>() == 1.0f;
        _isActiveShield = !_isActiveShield;


    }
}
