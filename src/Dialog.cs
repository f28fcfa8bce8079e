using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// Reusable message box; Show wires the close button to Hide each time it opens.
/// </summary>
public class Dialog : MonoBehaviour
{
    public Text TitleText;
    public Text ContentText;
    public Button CloseButton;

    public void Show(string title, string message, UnityAction onButtonClick)
    {
        TitleText.text = title;
        ContentText.text = message;
        // The previous show's callback is removed, so one close calls only this one.
        CloseButton.onClick.RemoveAllListeners();
        CloseButton.onClick.AddListener(onButtonClick);

        Show();
    }

    public void Show(string title, string message)
    {
        TitleText.text = title;
        ContentText.text = message;

        Show();
    }

    public void Show(string message)
    {
        ContentText.text = message;

        Show();
    }

    public void Show()
    {
        gameObject.SetActive(true);

        // Set close button if not set
        CloseButton.onClick.AddListener(Hide);

        CloseButton.Select();
    }

    public void Hide()
    {
        gameObject.SetActive(false);

        // Remove close button listener
        CloseButton.onClick.RemoveListener(Hide);

        // To prevent UI selection to go back up to the PlayerUI
        FindObjectOfType<Selectable>().Select();
    }
}
