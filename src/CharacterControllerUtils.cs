using UnityEngine;

/// <summary>
/// Helpers the fighter states share: gravity integration, jump setup and animator checks.
/// </summary>
public static class CharacterControllerUtils
{
    private const float FallMultiplier = 2.0f;
    private const float MaxFallSpeed = -50.0f;

    /// <summary>
    /// Gravity doubled once the fighter stops rising or the jump is released, with the applied fall
    /// speed kept no lower than MaxFallSpeed.
    /// </summary>
    public static GravityVerlet HandleGravity(float currentMovementY, float appliedMovementY, float gravity, bool isJumpPressed)
    {
        bool isFalling = currentMovementY <= 0.0f || !isJumpPressed;
        if (!isFalling)
        {
            return HandleGravity(currentMovementY, appliedMovementY, gravity);
        }

        GravityVerlet result = HandleGravity(currentMovementY, appliedMovementY, gravity * FallMultiplier);
        result.AppliedMovementY = Mathf.Max(result.AppliedMovementY, MaxFallSpeed);
        return result;
    }

    /// <summary>
    /// One Verlet step: the speed gains gravity over the frame and the applied speed is the average
    /// of the old and new speeds.
    /// </summary>
    public static GravityVerlet HandleGravity(float currentMovementY, float appliedMovementY, float gravity)
    {
        float previousYVelocity = currentMovementY;
        float newYVelocity = currentMovementY + gravity * Time.deltaTime;
        return new GravityVerlet(newYVelocity, (previousYVelocity + newYVelocity) * 0.5f);
    }

    /// <summary>
    /// Gravity and launch speed for an arc that reaches height at half of time.
    /// </summary>
    public static void SetupJumpVariables(ref float gravity, ref float initialVelocity, float time, float height)
    {
        float timeToApex = time / 2;
        gravity = (-2 * height) / Mathf.Pow(timeToApex, 2);
        initialVelocity = (2 * height) / timeToApex;
    }

    /// <summary>
    /// True while the base layer's current state has this name.
    /// </summary>
    public static bool IsPlaying(Animator animator, string stateName)
    {
        return animator.GetCurrentAnimatorStateInfo(0).IsName(stateName);
    }

    /// <summary>
    /// True once the base layer's current state has played past normalizedTime (1 is one full
    /// play of its clip).
    /// </summary>
    public static bool HasTimePassed(Animator animator, float normalizedTime)
    {
        return animator.GetCurrentAnimatorStateInfo(0).normalizedTime > normalizedTime;
    }
}
