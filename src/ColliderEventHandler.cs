using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Passes this collider's trigger entries on to listeners, for example a platform's top collider.
/// </summary>
public class ColliderEventHandler : MonoBehaviour
{
    public UnityEvent<Collider> onTriggerEnter = new UnityEvent<Collider>();

    private void OnTriggerEnter(Collider other)
    {
        onTriggerEnter.Invoke(other);
    }
}
