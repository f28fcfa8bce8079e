/*
 * Loads a scene in the background while showing its progress. Another scene fills
 * LoadingScreenData and switches here. Start copies any non-empty values over the inspector
 * settings and starts a coroutine. Each frame the coroutine eases the bar toward the real
 * progress, and it lets the new scene activate only once the bar is full.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Static hand-off values that LoadingScreenManager.Start reads once; a null or empty value leaves
/// that inspector setting unchanged.
/// </summary>
public class LoadingScreenData
{
    public static string SceneToLoad;
    public static string Title;
    public static string Subtitle;
}

public class LoadingScreenManager : MonoBehaviour
{
    [Header("UI")]
    public Text TitleText;
    public Text SubtitleText;
    public ProgressBar ProgressBar;

    public bool SmoothProgress = true;
    public float SmoothSpeed = 0.2f;

    [Space]
    public string SceneToLoad;

    private float _progress;



    // -- Private Functions --

    private void Start()
    {
        if (!string.IsNullOrEmpty(LoadingScreenData.Title))
        {
            TitleText.text = LoadingScreenData.Title;
        }

        if (!string.IsNullOrEmpty(LoadingScreenData.Subtitle))
        {
            SubtitleText.text = LoadingScreenData.Subtitle;
        }

        if (!string.IsNullOrEmpty(LoadingScreenData.SceneToLoad))
        {
            SceneToLoad = LoadingScreenData.SceneToLoad;
        }

        StartCoroutine(LoadSceneAsync());
    }

    private IEnumerator LoadSceneAsync()
    {
        var operation = SceneManager.LoadSceneAsync(SceneToLoad);
        operation.allowSceneActivation = false;

        while (!operation.isDone)
        {
            // While activation is held back, Unity reports progress of at most 0.9, so dividing
            // rescales it to 0..1; for example 0.45 becomes 0.5.
            var progress = operation.progress / 0.9f;

            if (SmoothProgress)
            {
                // The bar moves at most SmoothSpeed per second, so at the default 0.2 it needs at
                // least five seconds from empty to full, however fast loading finishes.
                _progress = Mathf.MoveTowards(_progress, progress, SmoothSpeed * Time.deltaTime);
            }
            else
            {
                _progress = progress;
            }

            ProgressBar.current = Mathf.RoundToInt(_progress * 1000);

            if (Mathf.Approximately(_progress, 1))
            {
                operation.allowSceneActivation = true;
            }

            yield return null;
        }
    }
}
