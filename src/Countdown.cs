/*
 * Counts down in whole seconds on a text label and invokes a callback at zero. StartCountdown
 * activates the object and hands the timing to a coroutine.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class Countdown : MonoBehaviour
{
    public Text TextToUpdate;

    private void Start()
    {
        UpdateText(string.Empty);
    }

    public void StartCountdown(float duration, UnityAction onCountdownExpired)
    {
        gameObject.SetActive(true);
        StartCoroutine(CountdownCoroutine(duration, onCountdownExpired));
    }

    private IEnumerator CountdownCoroutine(float duration, UnityAction onCountdownExpired)
    {
        // The starting value is shown one frame before the loop shows it again, and each pass then
        // subtracts one second. A duration of 3 displays 3, 2 and 1, then clears the text and
        // expires after about three seconds.
        float currentTime = duration;

        UpdateText(currentTime);
        yield return null;

        while (currentTime > 0f)
        {
            UpdateText(currentTime);
            currentTime -= 1f;
            yield return new WaitForSeconds(1f);
        }

        UpdateText(string.Empty);
        onCountdownExpired();
    }

    private void UpdateText(string value)
    {
        if(TextToUpdate == null)
        {
            return;
        }

        TextToUpdate.text = value;
    }

    private void UpdateText(float time)
    {
        // The "n0" format gives a whole number with no decimals, followed by an apostrophe.
        string value = time.ToString("n0") + "'";
        UpdateText(value);
    }
}
