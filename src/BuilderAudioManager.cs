/*
 * Plays the builder's one-shot or looping sound effects through a single AudioSource, picked by
 * enum. PlaySoundEffect plays locally and, when online, also asks the other clients to play the
 * same effect on their copy of this builder through a Photon RPC. Because the same source is
 * reused, each new effect replaces the clip of the one before.
 */
using Photon.Pun;
using UnityEngine;

public class BuilderAudioManager : MonoBehaviourPun
{
    public enum AudioEffects
    {
        NoFuel,
        SpecialAbilityActivation,
        SpecialAbilityAvailable
    }

    private BuilderManager _builderManager;

    public AudioSource AudioSource;


    [Header("Clips")]
    public AudioClip NoFuelClip;
    public AudioClip SpecialAbilityActivationClip;
    public AudioClip SpecialAbilityAvailableClip;

    private void Awake()
    {
        _builderManager = GetComponent<BuilderManager>();
    }

    public void PlaySoundEffect(AudioEffects clipEnum, float delay = 0f, bool isLoop = false)
    {
        if (_builderManager.Online)
        {
            // The RPC targets Others only, because the local play happens on the next line;
            // targeting All would play it twice here.
            photonView.RPC("RPC_PlaySoundEffect", RpcTarget.Others, clipEnum, delay, isLoop);
        }

        Play(clipEnum, delay, isLoop);
    }

    private void Play(AudioEffects clipEnum, float delay = 0f, bool isLoop = false)
    {
        AudioSource.clip = SelectAudio(clipEnum);
        AudioSource.loop = isLoop;

        // A positive delay schedules playback instead of starting it at once; zero or a negative
        // delay plays immediately.
        if (delay > 0f)
        {
            AudioSource.PlayDelayed(delay);
            return;
        }

        AudioSource.Play();
    }

    /// <summary>
    /// This only acts locally; remote copies need the RPC_DisactiveLoop RPC to stop their loop too.
    /// </summary>
    public void DeactivateLoop()
    {
        AudioSource.loop = false;
        AudioSource.Stop();
    }

    private AudioClip SelectAudio(AudioEffects audioClip)
    {
        AudioClip selectedClip = null;

        switch (audioClip)
        {
            case AudioEffects.NoFuel:
                selectedClip = NoFuelClip;
                break;

            case AudioEffects.SpecialAbilityActivation:
                selectedClip = SpecialAbilityActivationClip;
                break;

            case AudioEffects.SpecialAbilityAvailable:
                selectedClip = SpecialAbilityAvailableClip;
                break;
        }

        // An enum value outside the three cases leaves the clip null.
        return selectedClip;
    }

    [PunRPC]
    private void RPC_DisactiveLoop()
    {
        DeactivateLoop();
    }

    [PunRPC]
    private void RPC_PlaySoundEffect(AudioEffects clipEnum, float delay = 0f, bool isLoop = false)
    {
        Play(clipEnum, delay, isLoop);
    }
}
