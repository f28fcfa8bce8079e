using UnityEngine;

/// <summary>
/// One switch per state transition; a state only takes a transition while its switch is on, so a
/// prefab can turn single transitions off. All are on by default.
/// </summary>
public class TransitionStateController : MonoBehaviour
{
    // Grounded
    public bool GroundedToJump = true;
    public bool GroundedToFalling = true;
    public bool GroundedToDash = true;
    public bool GroundedToRunAttack = true;
    public bool GroundedToIdleComboAttack1 = true;
    public bool GroundedToUppercutAttack = true;
    public bool GroundedToBlockAttack = true;

    // Ground movement
    public bool IdleToWalk = true;
    public bool IdleToRun = true;
    public bool WalkToIdle = true;
    public bool WalkToRun = true;
    public bool RunToIdle = true;
    public bool RunToWalk = true;

    // Jump
    public bool JumpToGrounded = true;
    public bool JumpToDoubleJump = true;
    public bool JumpToClimbing = true;
    public bool JumpToAirCombo1Attack = true;
    public bool JumpToDash = true;

    // Double jump
    public bool DoubleJumpToGrounded = true;
    public bool DoubleJumpToClimbing = true;
    public bool DoubleJumpToAirCombo1Attack = true;
    public bool DoubleJumpToDash = true;

    // Falling
    public bool FallingToJump = true;
    public bool FallingToDoubleJump = true;
    public bool FallingToGrounded = true;
    public bool FallingToClimbing = true;
    public bool FallingToAirAttack = true;

    // Climbing and dash
    public bool ClimbingToJump = true;
    public bool DashToGrounded = true;
    public bool DashToFalling = true;

    // Run attack
    public bool RunAttackToGrounded = true;
    public bool RunAttackToFalling = true;

    // Idle combo
    public bool IdleCombo1ToIdleCombo2 = true;
    public bool IdleCombo1ToGrounded = true;
    public bool IdleCombo2ToIdleCombo3 = true;
    public bool IdleCombo2ToGrounded = true;
    public bool IdleCombo3ToGrounded = true;

    // Uppercut, air attack and block
    public bool UppercutAttackToGrounded = true;
    public bool AirAttackToFalling = true;
    public bool AirAttackToGrounded = true;
    public bool BlockToGrounded = true;

    // Hits
    public bool HitByIdleToGrounded = true;
    public bool HitByRunToGrounded = true;
    public bool HitByRunToFalling = true;
    public bool HitByUppercutToGrounded = true;
    public bool HitByUppercutToFalling = true;
}
