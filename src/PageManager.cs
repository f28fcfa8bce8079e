using UnityEngine;

public class PageManager : MonoBehaviour
{
    public Page[] Pages;

    /// <summary>
    /// An out-of-range index hides every page.
    /// </summary>
    public void SwitchPage(int pageIndex)
    {
        for (int i = 0; i < Pages.Length; i++)
        {
            // Show only the page corresponding to the  pageIndex passed
            // Hide all the others.
            if (i == pageIndex)
                Pages[i].Show();
            else
                Pages[i].Hide();
        }
    }

    /// <summary>
    /// Every page with a matching name is shown; if none matches, all are hidden.
    /// </summary>
    public void SwitchPage(string pageName)
    {
        foreach (Page page in Pages)
        {
            // Show only the page corresponding to the  pageName passed
            // Hide all the others.
            if (page.PageName == pageName)
                page.Show();
            else
                page.Hide();
        }
    }
}
