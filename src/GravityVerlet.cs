/// <summary>
/// Result of one gravity step: the new vertical speed and the speed to move with this frame.
/// </summary>
public struct GravityVerlet
{
    public float CurrentMovementY;
    public float AppliedMovementY;

    public GravityVerlet(float currentMovementY, float appliedMovementY)
    {
        CurrentMovementY = currentMovementY;
        AppliedMovementY = appliedMovementY;
    }
}
