using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows current out of maximum as the fill of an image.
/// </summary>
public class ProgressBar : MonoBehaviour
{
    public int maximum = 100;
    public int current;

    public Image fill;

    // -- Monobehaviour Functions --

    private void Update()
    {
        fill.fillAmount = Mathf.Clamp((float)current / maximum, 0f, 1f);
    }
}
