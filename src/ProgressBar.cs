using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows current between minimum and maximum as the fill of an image; values outside the range
/// show an empty or full bar.
/// </summary>
public class ProgressBar : MonoBehaviour
{
    public int minimum = 0;
    public int maximum = 100;
    public int current;

    public Image fill;

    // -- Monobehaviour Functions --

    private void Update()
    {
        float range = maximum - minimum;

        // An empty range shows an empty bar instead of dividing by zero.
        fill.fillAmount = range > 0 ? Mathf.Clamp((current - minimum) / range, 0f, 1f) : 0f;
    }
}
