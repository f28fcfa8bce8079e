/*
 * Holds the pause menu panel and forwards its Resume and Quit clicks as C# events, leaving the
 * actual pausing and quitting to subscribers. Show and Hide only toggle the panel.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PauseMenuManager : MonoBehaviour
{
    public GameObject PauseMenu;
    public Button ResumeButton;
    public Button QuitButton;

    public event Action onResume;
    public event Action onQuit;

    private void Awake()
    {
        ResumeButton.onClick.AddListener(Resume);
        QuitButton.onClick.AddListener(Quit);
    }

    private void Resume()
    {
        // With no subscribers, the click is ignored.
        if (onResume != null)
        {
            onResume();
        }
    }

    private void Quit()
    {
        if (onQuit != null)
        {
            onQuit();
        }
    }

    public void Show()
    {
        PauseMenu.SetActive(true);
    }

    public void Hide()
    {
        PauseMenu.SetActive(false);
    }
}
