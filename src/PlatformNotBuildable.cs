/*
 * Destroys its own GameObject DestroyDelay seconds after Start. DestroyDelayed can schedule
 * further delayed destructions, and Destroy removes the object at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlatformNotBuildable : MonoBehaviour
{
    public float DestroyDelay = 0.5f;

    void Start()
    {
        DestroyDelayed(DestroyDelay);
    }

    public void DestroyDelayed(float delay)
    {
        StartCoroutine(DestroyDelayedCoroutine(delay));
    }

    IEnumerator DestroyDelayedCoroutine(float delay)
    {
        yield return new WaitForSeconds(delay);
        Destroy();
    }

    public void Destroy()
    {
        Destroy(gameObject);
    }
}
