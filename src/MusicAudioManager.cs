/*
 * Keeps a single music player alive across scene loads and switches between menu and match music
 * whenever the active scene changes. A later instance destroys itself, so the first one survives.
 * Scene names are matched against the ScenesManager.SceneName enum's value names, and a scene in
 * neither group leaves the current music playing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MusicAudioManager : MonoBehaviour
{
    public static MusicAudioManager Instance
    {
        get;
        private set;
    }

    private AudioSource _audioSource;

    public AudioClip MenuClip;
    public AudioClip MatchClip;

    private void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;
        // Surviving scene loads is what lets one player keep music running between scenes.
        DontDestroyOnLoad(gameObject);

        _audioSource = GetComponent<AudioSource>();
    }

    private void OnEnable()
    {
        // Subscribing in OnEnable and unsubscribing in OnDisable keeps the handler from firing
        // after this object is disabled or destroyed.
        SceneManager.activeSceneChanged += OnSceneChanged;
    }

    private void OnDisable()
    {
        SceneManager.activeSceneChanged -= OnSceneChanged;
    }

    void OnSceneChanged(Scene current, Scene next)
    {
        UpdateMusic(next.name);
    }

    private void UpdateMusic(string sceneName)
    {
        // The comparison is exact and case-sensitive, so a scene must be named exactly as its enum
        // value to match.
        if (sceneName.Equals(ScenesManager.SceneName.MainMenu.ToString()) || 
            sceneName.Equals(ScenesManager.SceneName.OnlineMenu.ToString()) ||
            sceneName.Equals(ScenesManager.SceneName.VersusOfflineLobby.ToString()) ||
            sceneName.Equals(ScenesManager.SceneName.Loading.ToString()))
        {
            ChangeMusic(MusicAudioManager.Music.Menu);
            return;
        }

        if (sceneName.Equals(ScenesManager.SceneName.VersusOfflineGame.ToString()) ||
            sceneName.Equals(ScenesManager.SceneName.VersusOnlineGame.ToString()) ||
            sceneName.Equals(ScenesManager.SceneName.MatchResults.ToString()))
        {
            ChangeMusic(MusicAudioManager.Music.Match);
            return;
        }
    }

    public enum Music
    {
        Menu,
        Match
    }

    private void ChangeMusic(MusicAudioManager.Music music)
    {
        AudioClip selectedClip;

        switch(music)
        {
            case Music.Menu:
                selectedClip = MenuClip;
                break;

            case Music.Match:
                selectedClip = MatchClip;
                break;

            default:
                return;
        }

        // Returning on the same clip lets music continue without restarting when moving between
        // scenes of the same group, such as two menus.
        if (_audioSource.clip == selectedClip)
        {
            return;
        }

        _audioSource.clip = selectedClip;
        _audioSource.Play();
    }
}
