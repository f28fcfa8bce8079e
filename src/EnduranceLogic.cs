/*
 * Tracks a fighter's endurance, which regenerates each frame and is reduced by DecreaseEndurance,
 * either locally or through the Photon RPC. When endurance sits at exactly 0 and no break is
 * active, a sound plays and a coroutine raises PowerMultiplier to EnduranceBreakPower for
 * EnduranceBreakTime seconds. The coroutine sends the value to the other clients through
 * RPC_Superpower at the start and at the end.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Photon.Pun;

public class EnduranceLogic : MonoBehaviourPun
{
    public float MaxEndurance = 100.0f;
    public float Endurance = 100.0f;
    public float EnduranceRegenRate = 25f;
    public float MinEndurance;
    public int EnduranceBreakPower = 2;
    public int PowerMultiplier { get; set;} = 1;
    public float EnduranceBreakTime = 4f;
    private FighterAudioManager audioManager;
    private bool _isActive;

    private void Awake() {
        audioManager = GetComponent<FighterAudioManager>();
    }

    private void Update() {
        EnduranceRegen();

        // The exact check works only when Endurance is clamped to a MinEndurance of 0; the clamp
        // frame skips regen, which lifts it above 0 the next frame, so the break triggers once.
        if(Endurance == 0f && !_isActive)
        {
            audioManager.PlaySoundEffect(FighterAudioManager.AudioEffects.BrokenEndurance);
            StartCoroutine(BrokenEndurance());
        }
    }
    public void EnduranceRegen()
    {
        if (Endurance < MinEndurance)
        {
            Endurance = MinEndurance;
        }
        else if (Endurance < MaxEndurance)
        {
            Endurance += EnduranceRegenRate * Time.deltaTime;
            
        }
        if (Endurance > MaxEndurance)
        {
            Endurance = MaxEndurance;
        }
    }
        public void DecreaseEndurance(int amount)
    {
        // There is no clamp here, so a hit of 30 on 20 endurance leaves -10 until EnduranceRegen
        // raises it to MinEndurance.
        Endurance -= amount;
    }


    [PunRPC]
    public void RPC_DecreaseEndurance(int amount)
    {
        DecreaseEndurance(amount);
    }

    [PunRPC]
    public void RPC_Superpower(int powerMultiplier)
    {
        // Lets the owning client set this copy's multiplier, so every client sees the same break
        // power.
        PowerMultiplier = powerMultiplier;
    }

    private IEnumerator BrokenEndurance()
    {
        PowerMultiplier = EnduranceBreakPower;
        photonView.RPC("RPC_Superpower", RpcTarget.Others, PowerMultiplier);
        // This is set before the wait, so Update cannot start a second coroutine during the
        // window; with the defaults the multiplier is 2 for 4 seconds.
        _isActive = true;
        yield return new WaitForSeconds(EnduranceBreakTime);
        PowerMultiplier = 1;
        _isActive = false;
        photonView.RPC("RPC_Superpower", RpcTarget.Others, PowerMultiplier);
    }

}
