/*
 * Swaps the intact platform model for its broken one on Break, then destroys the GameObject this
 * component is on after DestroyObjectAfterSeconds seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlatformBreaker : MonoBehaviour
{
    public GameObject PlatformObject;
    public GameObject PlatformBrokenObject;
    public float DestroyObjectAfterSeconds = 3f;
    
    public void Break()
    {
        PlatformObject.SetActive(false);
        PlatformBrokenObject.SetActive(true);
        StartCoroutine(DestroyObject());
    }

    IEnumerator DestroyObject()
    {
        yield return new WaitForSeconds(DestroyObjectAfterSeconds);
        Destroy(gameObject);
    }
}
