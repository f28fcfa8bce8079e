using UnityEngine;

/// <summary>
/// Keeps a team tag above its object, or pinned to the screen edge as an arrow toward an object off
/// screen.
/// </summary>
public class TeamTagManager : MonoBehaviour
{
    public SpriteRenderer TeamTag;
    public Transform ObjectToFollow;
    public float TagHeight = 2f;
    /// <summary>
    /// Margin in pixels; for example at 1920 wide the tag stays between 30 and 1890 on x.
    /// </summary>
    private float _offset = 30f;

    private Transform _teamTagTransform;

    void Awake()
    {
        _teamTagTransform = TeamTag.transform;
    }

    void Update()
    {
        HandlePosition();
    }

    // === PUBLIC METHODS ===
    public void SetColor(Color teamColor)
    {
        TeamTag.color = teamColor;
    }

    private void HandlePosition()
    {
        // Get positions in screen space
        Vector3 screenPos = Camera.main.WorldToScreenPoint(ObjectToFollow.position);

        // Check if the player is outside of the camera view
        if (screenPos.x <= _offset || screenPos.x >= Screen.width - _offset || screenPos.y <= _offset || screenPos.y >= Screen.height - _offset)
        {
            // Clamp screen position between screen edges
            Vector3 clampedScreenPos = screenPos;
            if (clampedScreenPos.x <= _offset) clampedScreenPos.x = _offset;
            if (clampedScreenPos.x >= Screen.width - _offset) clampedScreenPos.x = Screen.width - _offset;
            if (clampedScreenPos.y <= _offset) clampedScreenPos.y = _offset;
            if (clampedScreenPos.y >= Screen.height - _offset) clampedScreenPos.y = Screen.height - _offset;

            // Convert clamped position back to world space
            Vector3 clampedWorldPos = Camera.main.ScreenToWorldPoint(clampedScreenPos);

            // Update position and rotation
            _teamTagTransform.position = clampedWorldPos;

            // Calculate direction and angle
            Vector3 direction = (ObjectToFollow.position - clampedWorldPos).normalized;
            // Angle around z that turns the upright tag's down direction toward the object; measured
            // from straight down (not from the tag's last rotation), as it is set as the absolute rotation.
            float angleBetweenArrowAndTarget = Quaternion.FromToRotation(Vector3.down, direction).eulerAngles.z;

            // A zero angle leaves the previous rotation in place unless the object is below the
            // screen.
            if (angleBetweenArrowAndTarget != 0 || screenPos.y <= 0)
            {
                _teamTagTransform.rotation = Quaternion.Euler(0, 0, angleBetweenArrowAndTarget);
            }
        }
        else
        {
            // If the player is inside the screen
            _teamTagTransform.position = ObjectToFollow.position + Vector3.up * TagHeight;
            // Inside the screen the tag is upright at TagHeight above the object.
            _teamTagTransform.rotation = Quaternion.identity;
        }
    }
}
