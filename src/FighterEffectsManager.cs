/*
 * Turns fighter visual effects on and off and, when the fighter is online, repeats each change on
 * the other clients through the PlayerStateMachine's photonView. PlayEffect and StopEffect apply
 * the change locally first and then send RPC_PlayStopFighterVFX. Its handler runs the same
 * PlayStopVFX switch without sending again. Most effects are GameObjects shown or hidden directly,
 * the hit is a VisualEffect that is played or stopped, and stun and special-ability activation are
 * shown for a fixed time by coroutines.
 */
using System.Collections;
using Photon.Pun;
using UnityEngine;
using UnityEngine.VFX;

public class FighterEffectsManager : MonoBehaviour
{
    public enum Effects { Hit, Shield, Stun, Barrier, Agility, Strength, Slow, SpecialAbilityAvailable, SpecialAbilityActivation, DustJump }

    private PlayerStateMachine _player;
    public VisualEffect HitVFX;
    public ParticleSystem DustJumpVFX;
    public GameObject ShieldVFX;
    public GameObject StunVFX;

    [Space]
    public GameObject BarrierVFX;
    public GameObject AgilityVFX;
    public GameObject StrengthLeftVFX;
    public GameObject StrengthRightVFX;
    public GameObject SlowVFX;

    [Space]
    public GameObject SpecialAbilityAvailableVFX;
    public GameObject SpecialAbilityActivationVFX;

    private void Awake() 
    { 
        _player = GetComponent<PlayerStateMachine>(); 
    }

    public void PlayEffect(Effects effect)
    {
        PlayStopVFX(effect, true);
        if (_player.Online)
        {
            _player.photonView.RPC("RPC_PlayStopFighterVFX", RpcTarget.Others, effect, true);
        }
    }

    public void StopEffect(Effects effect)
    {
        PlayStopVFX(effect, false);

        if (_player.Online)
        {
            _player.photonView.RPC("RPC_PlayStopFighterVFX", RpcTarget.Others, effect, false);
        }
    }

    private void PlayStopVFX(Effects effect, bool play)
    {
        // DustJump has no case, so playing or stopping it changes nothing here.
        switch (effect)
        {
            case Effects.Stun:
                if (play)
                {
                    StartStun();
                }
                else
                {
                    // Stopping stun hides the effect at once but leaves any running StunCoroutine,
                    // which sets it inactive again when its wait ends.
                    StunVFX.SetActive(false);
                }
                break;

            case Effects.Hit:
                if (play)
                {
                    HitVFX.Play();
                }
                else
                {
                    HitVFX.Stop();
                }
                break;

            case Effects.Shield:
                ShieldVFX.SetActive(play);
                break;

            case Effects.Barrier:
                BarrierVFX.SetActive(play);
                break;

            case Effects.Agility:
                AgilityVFX.SetActive(play);
                break;

            // Strength drives two objects, one per side, and always switches them together.
            case Effects.Strength:
                StrengthLeftVFX.SetActive(play);
                StrengthRightVFX.SetActive(play);
                break;

            case Effects.Slow:
                SlowVFX.SetActive(play);
                break;

            case Effects.SpecialAbilityAvailable:
                SpecialAbilityAvailableVFX.SetActive(play);
                break;

            case Effects.SpecialAbilityActivation:
                if (play)
                {
                    StartSpecialAbilityActivation();
                }
                else
                {
                    SpecialAbilityActivationVFX.SetActive(false);
                }
                break;
        }
    }

    private void StartStun()
    {
        // Each play starts a new coroutine. A second stun within three seconds does not extend the
        // first, whose deactivation still fires three seconds after it began.
        StartCoroutine(StunCoroutine());
    }

    private IEnumerator StunCoroutine()
    {
        StunVFX.SetActive(true);
        yield return new WaitForSeconds(3f);
        StunVFX.SetActive(false);
    }

    private void StartSpecialAbilityActivation()
    {
        // Activation hides the available indicator first; stopping the activation later does not
        // bring it back.
        SpecialAbilityAvailableVFX.SetActive(false);
        StartCoroutine(SpecialAbilityActivationCoroutine());
    }

    private IEnumerator SpecialAbilityActivationCoroutine()
    {
        SpecialAbilityActivationVFX.SetActive(true);
        // Hidden again after two seconds; an earlier StopEffect only hides it sooner.
        yield return new WaitForSeconds(2f);
        SpecialAbilityActivationVFX.SetActive(false);
    }

    [PunRPC]
    void RPC_PlayStopFighterVFX(Effects effect, bool play)
    {
        PlayStopVFX(effect, play);
    }
}
