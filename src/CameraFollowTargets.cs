using UnityEngine;

/// <summary>
/// Keeps the targets in view: the camera moves toward the centre of their bounds and backs away as
/// they spread apart.
/// </summary>
public class CameraFollowTargets : MonoBehaviour
{
    public Transform[] Targets;

    public float HeightOffset = 2f;
    public float MinDistance = 10f;
    public float MaxDistance = 25f;
    // Extra distance per unit of spread between the furthest targets.
    public float DistancePerSpread = 1f;
    public float Smoothing = 5f;

    // -- Monobehaviour Functions --

    private void Update()
    {
        if (Targets == null)
        {
            return;
        }

        bool anyTarget = false;
        Vector3 min = Vector3.zero;
        Vector3 max = Vector3.zero;
        foreach (Transform target in Targets)
        {
            // Destroyed targets are skipped.
            if (target == null)
            {
                continue;
            }

            Vector3 position = target.position;
            if (!anyTarget)
            {
                min = position;
                max = position;
                anyTarget = true;
                continue;
            }

            min = new Vector3(Mathf.Min(min.x, position.x), Mathf.Min(min.y, position.y), Mathf.Min(min.z, position.z));
            max = new Vector3(Mathf.Max(max.x, position.x), Mathf.Max(max.y, position.y), Mathf.Max(max.z, position.z));
        }

        if (!anyTarget)
        {
            return;
        }

        Vector3 centre = (min + max) * 0.5f;
        float spread = Mathf.Max(max.x - min.x, max.y - min.y);
        float distance = Mathf.Clamp(MinDistance + spread * DistancePerSpread, MinDistance, MaxDistance);

        Vector3 desiredPosition = new Vector3(centre.x, centre.y + HeightOffset, centre.z - distance);
        transform.position = Vector3.Lerp(transform.position, desiredPosition, Smoothing * Time.deltaTime);
    }
}
