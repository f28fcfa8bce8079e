/*
 * Holds run-attack tuning. In Awake, CharacterControllerUtils.SetupJumpVariables derives the hit
 * gravity and hit velocity by ref from maxHitTime and maxHitDistance, so later edits to those two
 * fields do not change the derived values by themselves.
 */
using UnityEngine;

public class RunAttackLogic : MonoBehaviour
{

    public float RunAttackMovementSpeed = 10f;
    public int AttackDamage = 25;

    public int AttackHitMultiplier = 2;

    public float maxHitDistance = 2f;

    public float maxHitTime = 0.75f;
    private float _hitVelocity;
    private float _hitGravity;
    public float HitVelocity
    {
        get => _hitVelocity;
        set => _hitVelocity = value;
    }
    
    public float HitGravity
    {
        get => _hitGravity;
        set => _hitGravity = value;
    }
    private void Awake() {
        CharacterControllerUtils.SetupJumpVariables(ref _hitGravity, ref _hitVelocity, maxHitTime, maxHitDistance);
    }
    void Update()
    {
        
    }
}
