using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The menus' sound content: the UIAudioManager and the MusicAudioManager with placeholder clips,
/// and a UISoundTrigger on every menu button.
/// </summary>
public static partial class Prefabs
{
    /// <summary>
    /// Called by a menu scene's builder: makes the two audio managers unless they are already kept
    /// from an earlier scene, and puts a UISoundTrigger on every button under roots (Back sound for
    /// back, close and cancel buttons, Confirm for the others).
    /// </summary>
    public static void MenuAudio(params GameObject[] roots)
    {
        if (UIAudioManager.Instance == null)
        {
            UIAudioManager sounds = UI.Object("UIAudioManager", null, typeof(AudioSource)).AddComponent<UIAudioManager>();
            sounds.ConfirmClip = UI.Clip("Confirm", 0.3f);
            sounds.BackClip = UI.Clip("Back", 0.3f);
            sounds.SelectClip = UI.Clip("Select", 0.2f);
        }
        if (MusicAudioManager.Instance == null)
        {
            AudioSource source = UI.Add<AudioSource>("MusicAudioManager");
            source.loop = true;
            source.playOnAwake = false;
            MusicAudioManager music = source.gameObject.AddComponent<MusicAudioManager>();
            music.MenuClip = UI.Clip("MenuMusic", 120f);
            music.MatchClip = UI.Clip("MatchMusic", 120f);
        }
        foreach (GameObject root in roots)
        {
            foreach (Button button in root.GetComponentsInChildren<Button>(true))
            {
                if (button.GetComponent<UISoundTrigger>() == null)
                {
                    bool back = button.name.Contains("Back") || button.name.Contains("Close") || button.name.Contains("Cancel");
                    button.gameObject.AddComponent<UISoundTrigger>().SubmitSound = back ? UIAudioManager.Sounds.Back : UIAudioManager.Sounds.Confirm;
                }
            }
        }
    }
}
