/*
 * Persistent single player for short interface sounds, chosen by enum and played as one-shots on
 * one AudioSource. PlayOneShot lets quick successive sounds overlap instead of cutting each other
 * off, and an undefined enum value plays nothing.
 */
using UnityEngine;

public class UIAudioManager : MonoBehaviour
{
    public enum Sounds
    {
        Confirm,
        Back,
        Select
    };

    public static UIAudioManager Instance 
    { 
        get; 
        private set; 
    }

    private AudioSource _audioSource;

    public AudioClip ConfirmClip;
    public AudioClip BackClip;
    public AudioClip SelectClip;

    private void Awake()
    {
        // Only the first instance survives; a later copy destroys its own GameObject.
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;
        DontDestroyOnLoad(gameObject);

        _audioSource = GetComponent<AudioSource>();
    }

    public void PlaySound(UIAudioManager.Sounds sound)
    {
        AudioClip selectedClip;

        switch (sound)
        {
            case Sounds.Confirm:
                selectedClip = ConfirmClip;
                break;
            case Sounds.Back:
                selectedClip = BackClip;
                break;
            case Sounds.Select:
                selectedClip = SelectClip;
                break;
            default:
                return;
        }

        _audioSource.PlayOneShot(selectedClip);
    }
}
