/*
 * Loads scenes by name, using the text of each SceneName value as the scene name, and records the
 * last requested scene in CurrentScene. The loading-screen path first stores the target scene and
 * the title texts in LoadingScreenData, then loads the LoadingScreen scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ScenesManager : Singleton<ScenesManager>
{
    public enum SceneName
    {
        MainMenu,
        VersusOfflineLobby,
        OnlineMenu,
        VersusOfflineGame,
        VersusOnlineGame,
        MatchResults,
        Loading
    }

    private SceneName _currentScene;
    public SceneName CurrentScene { get { return _currentScene; } }

    public void SwitchScene(SceneName sceneName)
    {
        Debug.Log("Switching scene to: " + sceneName.ToString());
        SceneManager.LoadScene(sceneName.ToString());
        _currentScene = sceneName;
    }

    public void SwitchSceneWithLoadingScreen(SceneName sceneName, string title, string subtitle)
    {
        Debug.Log("Switching scene to: " + sceneName.ToString());

        LoadingScreenData.SceneToLoad = sceneName.ToString();
        LoadingScreenData.Title = title;
        LoadingScreenData.Subtitle = subtitle;

        SceneManager.LoadScene("LoadingScreen");
        // CurrentScene is set to the target scene even though the scene loaded at this point is
        // LoadingScreen.
        _currentScene = sceneName;
    }

    // === PUBLIC METHODS ===
    public void QuitGame()
    {
        Application.Quit();
    }
}
