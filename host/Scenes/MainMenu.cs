using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// The main menu: its managers, the five pages with their buttons, the shared dialog and an
    /// event system. ScenesManager is not placed here: its singleton makes it when first used.
    /// </summary>
    public static void MainMenu()
    {
        UI.Add<EventSystem>("EventSystem");

        MainMenuManager manager = UI.Add<MainMenuManager>("MainMenuManager");
        manager.OnlineConnectionManager = manager.gameObject.AddComponent<OnlineConnectionManager>();
        GameObject canvas = UI.Object("Canvas");

        GameObject pages = UI.Object("PageManager", canvas);
        Page main = MenuPage("MainPage", pages, "Main Menu",
            "VersusOfflineButton", "VersusOnlineButton", "HelpButton", "CreditsButton", "QuitButton");
        Page settings = MenuPage("SettingsPage", pages, "Settings", "SettingsBackButton");
        Page help = MenuPage("HelpPage", pages, "Help", "HelpBackButton");
        Page credits = MenuPage("CreditsPage", pages, "Credits", "CreditsBackButton");
        // The online page has no first selected: Page.Show selects the first selectable it finds.
        Page online = UI.Page("OnlinePage", pages);
        UI.Text("Title", online.gameObject, "Online");
        UI.Text("Status", online.gameObject, "Connected").gameObject.AddComponent<Selectable>();
        pages.AddComponent<PageManager>().Pages = new[] { main, settings, help, credits, online };

        GenericDialog(canvas);
        UI.Fill(UI.Add<MainMenuUIManager>("MainMenuUIManager", canvas), canvas).MainMenuManager = manager;
        Prefabs.MenuAudio(canvas);
    }

    /// <summary>
    /// The hidden GenericDialog with its TitleText, ContentText and CloseButton.
    /// </summary>
    private static Dialog GenericDialog(GameObject canvas)
    {
        Dialog dialog = UI.Add<Dialog>("GenericDialog", canvas);
        UI.Text("TitleText", dialog.gameObject);
        UI.Text("ContentText", dialog.gameObject);
        UI.Button("CloseButton", dialog.gameObject);
        UI.Fill(dialog, dialog.gameObject).gameObject.SetActive(false);
        return dialog;
    }

    /// <summary>
    /// A page with a Title text and the named buttons; the first button is selected when it shows.
    /// </summary>
    private static Page MenuPage(string name, GameObject parent, string title, params string[] buttons)
    {
        Page page = UI.Page(name, parent);
        UI.Text("Title", page.gameObject, title);
        foreach (string button in buttons)
        {
            UI.Button(button, page.gameObject).transform.localPosition = new Vector3(0f, -page.transform.childCount, 0f);
        }
        page.FirstSelected = UI.Find(page.transform, buttons[0]).GetComponent<Button>();
        return page;
    }
}
