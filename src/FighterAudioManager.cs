/*
 * Plays fighter sound effects on one AudioSource and mirrors them to other clients over Photon
 * when the fighter is online. PlaySoundEffect sends an RPC to the other players and then plays
 * locally. The receiving RPC calls the private Play directly, so a mirrored sound is not sent back
 * out. DeactivateLoop acts only locally, so callers that stop a loop send RPC_DisactiveLoop
 * themselves.
 */
using Photon.Pun;
using UnityEngine;

public class FighterAudioManager : MonoBehaviourPun
{
    public enum AudioEffects { Attack, Hit, Shield, ActiveShild, BrokenEndurance, Jump, SpecialAbilityActivation, SpecialAbilityAvailable }

    private PlayerStateMachine _player;
    public AudioSource AudioSource;

    [Header("Clips")]
    public AudioClip AttackClip;
    public AudioClip HitClip;
    public AudioClip ShieldClip;
    public AudioClip ActiveShieldClip;
    public AudioClip BrokenEnduranceClip;
    public AudioClip JumpClip; 
    public AudioClip SpecialAbilityActivationClip;
    public AudioClip SpecialAbilityAvailableClip;

    private void Awake()
    {
        _player = GetComponent<PlayerStateMachine>();
    }

    public void PlaySoundEffect(AudioEffects clipEnum, float delay = 0f, bool isLoop = false)
    {
        if (_player.Online)
        {
            photonView.RPC("RPC_PlaySoundEffect", RpcTarget.Others, clipEnum, delay, isLoop);
        }
        Play(clipEnum, delay, isLoop);
    }

    private void Play(AudioEffects clipEnum, float delay = 0f, bool isLoop = false)
    {
        // With a single AudioSource, each call replaces whatever clip was playing, including a
        // looping one.
        AudioSource.clip = SelectAudio(clipEnum);
        AudioSource.loop = isLoop;
        // A positive delay schedules playback with PlayDelayed; a zero or negative delay starts
        // playback at once.
        if (delay > 0f)
        {
            AudioSource.PlayDelayed(delay);
        }
        else
        {
            AudioSource.Play();
        }
    }

    public void DeactivateLoop()
    {
        AudioSource.loop = false;
        AudioSource.Stop();
    }

    private AudioClip SelectAudio(AudioEffects audioClip)
    {
        // Stays null for any enum value without a case, which leaves the AudioSource with no clip.
        AudioClip clip = null;

        switch (audioClip)
        {
            case AudioEffects.Attack:
                clip = AttackClip;
                break;
            case AudioEffects.Hit:
                clip = HitClip;
                break;
            case AudioEffects.Shield:
                clip = ShieldClip;
                break;
            case AudioEffects.ActiveShild:
                clip = ActiveShieldClip;
                break;
            case AudioEffects.BrokenEndurance:
                clip = BrokenEnduranceClip;
                break;
            case AudioEffects.Jump:
                clip = JumpClip;
                break;
            case AudioEffects.SpecialAbilityActivation:
                clip = SpecialAbilityActivationClip;
                break;
            case AudioEffects.SpecialAbilityAvailable:
                clip = SpecialAbilityAvailableClip;
                break;
        }

        return clip;
    }

    /// <summary>
    /// Invoked by name through photonView.RPC, so the method name must match the string that
    /// callers pass.
    /// </summary>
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
