/*
 * Turns the builder's visual effects on and off by activating or hiding child GameObjects chosen
 * by enum. PlayEffect and StopEffect apply the change locally and, when online, send the same
 * request to other clients through the BuilderManager's PhotonView, which reaches
 * RPC_PlayStopBuilderVFX on this same GameObject. Most effects stay on until stopped, while Refuel
 * and SpecialAbilityActivation run for a fixed time in a coroutine and then hide themselves.
 */
using Photon.Pun;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BuilderEffectsManager : MonoBehaviour
{
    public enum Effects
    {
        Stun,
        Obstruction,
        Demolition,
        SuperSpeed,
        Refuel,
        SpecialAbilityAvailable,
        SpecialAbilityActivation
    }

    private BuilderManager _builderManager;

    public GameObject StunVFX;
    [Space]
    public GameObject DestructionVFX;
    public GameObject SuperSpeedVFX;
    public GameObject RefuelVFX;
    public GameObject SpecialAbilityAvailableVFX;
    public GameObject SpecialAbilityActivationVFX;
    [Space]
    public GameObject DestroyPlatformVFX;

    private void Awake()
    {
        _builderManager = GetComponent<BuilderManager>();
    }

    public void PlayEffect(Effects effect)
    {
        PlayStopVFX(effect, true);

        if (_builderManager.Online)
        {
            // The RPC goes through the manager's PhotonView because this component is a plain
            // MonoBehaviour without its own photonView.
            _builderManager.photonView.RPC("RPC_PlayStopBuilderVFX", RpcTarget.Others, effect, true);
        }
    }

    public void StopEffect(Effects effect)
    {
        PlayStopVFX(effect, false);

        if (_builderManager.Online)
        {
            _builderManager.photonView.RPC("RPC_PlayStopBuilderVFX", RpcTarget.Others, effect, false);
        }
    }

    private void PlayStopVFX(Effects effect, bool play)
    {
        switch (effect)
        {
            case Effects.Stun:
                StunVFX.SetActive(play);
                break;
            case Effects.Obstruction:
                // Obstruction has no visual here; playing or stopping it does nothing.
                break;
            case Effects.Demolition:
                DestructionVFX.SetActive(play);
                break;
            case Effects.SuperSpeed:
                SuperSpeedVFX.SetActive(play);
                break;
            case Effects.Refuel:
                // Refuel is timed: play starts the 4 second coroutine, and stop hides the effect
                // at once without stopping that coroutine.
                if (play)
                {
                    StartRefuel();
                }
                else
                {
                    RefuelVFX.SetActive(false);
                }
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

    private void StartSpecialAbilityActivation()
    {
        // The available indicator is hidden first, so the two ability effects are not shown
        // together.
        SpecialAbilityAvailableVFX.SetActive(false);

        StartCoroutine(SpecialAbilityActivationCoroutine());
    }

    IEnumerator SpecialAbilityActivationCoroutine()
    {
        SpecialAbilityActivationVFX.SetActive(true);

        // The activation effect is shown for 2 seconds before being hidden.
        yield return new WaitForSeconds(2f);

        SpecialAbilityActivationVFX.SetActive(false);
    }

    private void StartRefuel()
    {
        StartCoroutine(RefuelCoroutine());
    }

    IEnumerator RefuelCoroutine()
    {
        RefuelVFX.SetActive(true);

        // The refuel effect is shown for 4 seconds before being hidden.
        yield return new WaitForSeconds(4f);

        RefuelVFX.SetActive(false);
    }

    [PunRPC]
    private void RPC_PlayStopBuilderVFX(Effects effect, bool play)
    {
        PlayStopVFX(effect, play);
    }
}
