/*
 * Plays interface sounds for a UI element through the UIAudioManager singleton: pointer hover and
 * keyboard or gamepad navigation play the Select sound, while a click or submit plays the
 * configurable SubmitSound. Each kind can be switched off separately, and the singleton must
 * already exist when an event arrives.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UISoundTrigger : MonoBehaviour, IPointerEnterHandler, IPointerClickHandler, IMoveHandler, ISubmitHandler
{
    public bool EnableMoveSound = true;

    [Space]

    public bool EnableSubmitSound = true;
    public UIAudioManager.Sounds SubmitSound;

    public void OnPointerEnter(PointerEventData eventData)
    {
        PlayMoveSound();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        PlaySubmitSound();
    }

    public void OnMove(AxisEventData eventData)
    {
        PlayMoveSound();
    }

    public void OnSubmit(BaseEventData eventData)
    {
        PlaySubmitSound();
    }

    private void PlayMoveSound()
    {
        if (EnableMoveSound)
        {
            UIAudioManager.Instance.PlaySound(UIAudioManager.Sounds.Select);
        }
    }

    private void PlaySubmitSound()
    {
        if (EnableSubmitSound)
        {
            UIAudioManager.Instance.PlaySound(SubmitSound);
        }
    }
}
