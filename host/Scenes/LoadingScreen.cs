using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// The loading screen: its manager with the title and subtitle texts and a 0..1000 progress bar.
    /// Started without LoadingScreenData, it shows its own texts and loads the main menu.
    /// </summary>
    public static void LoadingScreen()
    {
        GameObject canvas = UI.Object("Canvas");
        UI.Text("TitleText", canvas, "Loading");
        UI.Text("SubtitleText", canvas, "Please wait");
        ProgressBar bar = UI.Add<ProgressBar>("ProgressBar", canvas);
        bar.maximum = 1000;
        bar.fill = UI.Image("Fill", bar.gameObject);

        LoadingScreenManager manager = UI.Fill(UI.Add<LoadingScreenManager>("LoadingScreenManager", canvas), canvas);
        manager.SceneToLoad = "MainMenu";
    }
}
