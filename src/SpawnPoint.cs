/*
 * Marks a spawn position and platform, and removes its whole GameObject either at once or after a
 * delay.
 */
using System.Collections;
using UnityEngine;

public class SpawnPoint : MonoBehaviour
{
    public Transform SpawnPosition;
    public GameObject SpawnPlatform;

    public void Destroy()
    {
        Destroy(gameObject);
    }

    public void DestroyDelayed(float delay)
    {
        // The delay runs as a coroutine on this component, so it stops if the object is
        // deactivated first.
        StartCoroutine(DestroyDelayedCoroutine(delay));
    }

    private IEnumerator DestroyDelayedCoroutine(float delay)
    {
        yield return new WaitForSeconds(delay);
        Destroy();
    }
}
