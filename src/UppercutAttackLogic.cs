using UnityEngine;

/// <summary>
/// Uppercut and air attack data; the uppercut launch is derived from a height and a time.
/// </summary>
public class UppercutAttackLogic : MonoBehaviour
{
    public int AttackDamage = 20;
    public float AirAttackMovementSpeed = 5f;

    public float maxUppercutHeight = 4f;
    public float maxUppercutTime = 1f;
    private float _uppercutAttackVelocity;
    private float _uppercutAttackGravity;
    public float UppercutAttackVelocity
    {
        get => _uppercutAttackVelocity;
        set => _uppercutAttackVelocity = value;
    }

    public float UppercutAttackGravity
    {
        get => _uppercutAttackGravity;
        set => _uppercutAttackGravity = value;
    }

    private void Awake()
    {
        // Gives the launch speed and gravity for an arc of height 4 that lasts 1 s.
        CharacterControllerUtils.SetupJumpVariables(ref _uppercutAttackGravity, ref _uppercutAttackVelocity, maxUppercutTime, maxUppercutHeight);
    }
}
