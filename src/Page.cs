/*
 * Toggles a UI page's GameObject on and off, and on show selects a chosen control or the first
 * child one.
 */
using UnityEngine;
using UnityEngine.UI;

public class Page :MonoBehaviour
{
    public string PageName => gameObject.name;

    public Selectable FirstSelected;

    public void Show()
    {
        // Activation must come first, since GetComponentInChildren skips inactive objects by
        // default.
        gameObject.SetActive(true);
        if (FirstSelected != null)
            FirstSelected.Select();
        else
            gameObject.GetComponentInChildren<Selectable>()?.Select();
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
