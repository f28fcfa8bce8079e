/*
 * Sends pointer-enter and submit events to a named object, and prints one line describing an
 * object. Hover and Submit both go through Send, which resolves the name with Find and reports
 * when it returns null. Inspect collects parts from the object's transform, animator, audio
 * source, image and renderer, then prints them joined by "; " after the client's log prefix.
 * Nothing is kept between calls.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The pointer hover and submit a player gives a UI object, and `inspect NAME`, which prints what
/// an object shows or sounds: where it is, its animator state and set bools, its audio, its image
/// (colour and sprite) or renderer colour.
/// </summary>
public partial class Commands
{
    public void Hover(string name)
    {
        Send(name, new PointerEventData(EventSystem.current), ExecuteEvents.pointerEnterHandler);
    }

    public void Submit(string name)
    {
        Send(name, new BaseEventData(EventSystem.current), ExecuteEvents.submitHandler);
    }

    private static void Send<T>(string name, BaseEventData data, ExecuteEvents.EventFunction<T> function) where T : IEventSystemHandler
    {
        GameObject target = Find(name);
        if (target == null)
        {
            Console.WriteLine("no active object " + name);
            return;
        }
        // The result of Execute is dropped, so an object with no handler for this event prints
        // nothing, unlike click and move.
        ExecuteEvents.Execute(target, data, function);
    }

    public void Inspect(string name)
    {
        GameObject target = Find(name);
        if (target == null)
        {
            Console.WriteLine("inspect: no active object " + name);
            return;
        }
        Transform t = target.transform;
        List<string> parts = new List<string> { "position " + t.position, "rotation " + t.eulerAngles };
        // Scale is listed only when it differs from (1,1,1), so an unscaled object prints just
        // position and rotation.
        if (t.localScale != Vector3.one)
        {
            parts.Add("scale " + t.localScale);
        }
        Animator animator = target.GetComponent<Animator>();
        if (animator != null && animator.runtimeAnimatorController != null)
        {
            AnimatorStateInfo state = animator.GetCurrentAnimatorStateInfo(0);
            string bools = "";
            // Each state's Bool that is currently true is appended with a leading space, and
            // states without a Bool add nothing: with states Idle and Move(isMoving) and isMoving
            // set, bools is " isMoving".
            foreach (AnimatorControllerState s in animator.runtimeAnimatorController.States)
            {
                bools += s.Bool != null && animator.GetBool(s.Bool) ? " " + s.Bool : "";
            }
            // Names the state that the current layer-0 state matches, followed by the set bools.
            parts.Add("animator " + animator.runtimeAnimatorController.States.Find(s => state.IsName(s.Name)).Name + bools);
        }
        AudioSource source = target.GetComponent<AudioSource>();
        if (source != null)
        {
            // The names of the clips playing as one-shots, comma-joined; the time appears only
            // while the main clip is playing, e.g. " playing at 1.5s".
            string shots = string.Join(",", Array.ConvertAll(source.playingOneShots, clip => clip.name));
            parts.Add("audio " + (source.clip != null ? source.clip.name : "none") + (source.clip != null && source.isPlaying ? " playing at " + source.time.ToString("F1") + "s" : "") + " one-shots [" + shots + "]");
        }
        UnityEngine.UI.Image image = target.GetComponent<UnityEngine.UI.Image>();
        if (image != null)
        {
            parts.Add("color " + image.color + (image.sprite != null ? "; sprite " + image.sprite.name : ""));
        }
        Renderer renderer = target.GetComponent<Renderer>();
        if (renderer != null)
        {
            // A SpriteRenderer reports its own colour, any other renderer its material's; an
            // object with both an Image and a Renderer gets two colour parts.
            parts.Add("color " + (renderer is SpriteRenderer sprite ? sprite.color : renderer.material.color));
        }
        Console.WriteLine(EngineHost.LogPrefix + "  " + target.name + ": " + string.Join("; ", parts));
    }
}
