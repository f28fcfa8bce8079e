using UnityEngine;

/// <summary>
/// Controls animation triggers for the player.
/// </summary>
public class PlayerAnimationTriggerController : MonoBehaviour
{
    // References
    private PlayerStateMachine _playerStateMachine;
    private Animator _animator;

    // Animation trigger names
    public string RunAttack = "RunAttack";
    public string BlockAttack = "BlockAttack";
    public string UppercutAttack = "UppercutAttack";
    public string FrontAttackCombo1 = "FrontAttack_Combo1";
    public string FrontAttackCombo2 = "FrontAttack_Combo2";
    public string FrontAttackCombo3 = "FrontAttack_Combo3";
    public string AirAttackDown_Combo1 = "AirAttackDown_Combo1";
    public string KnockDownFront = "KnockDown_Front";
    public string KnockDownHigh = "KnockDown_High";
    public string HitFront = "Hit_Front";
    public string StunHit = "StunHit";

    // Animation trigger hashes
    private int _isRunAttackHash;
    private int _isBlockAttackHash;
    private int _isKnockDownFront;
    private int _isUppercutAttack;
    private int _isKnockDownHigh;
    private int _isFrontAttackCombo1;
    private int _isFrontAttackCombo2;
    private int _isFrontAttackCombo3;
    private int _isAirAttackDownCombo1;
    private int _isHitFront;
    private int _isStunHit;

    /// <summary>
    /// Initializes components and animation hashes on Awake.
    /// </summary>
    private void Awake()
    {
        // Get references to components
        _playerStateMachine = GetComponent<PlayerStateMachine>();
        _animator = GetComponent<Animator>();

        // Initialize animation trigger hashes
        _isRunAttackHash = Animator.StringToHash(RunAttack);
        _isBlockAttackHash = Animator.StringToHash(BlockAttack);
        _isKnockDownFront = Animator.StringToHash(KnockDownFront);
        _isUppercutAttack = Animator.StringToHash(UppercutAttack);
        _isKnockDownHigh = Animator.StringToHash(KnockDownHigh);
        _isFrontAttackCombo1 = Animator.StringToHash(FrontAttackCombo1);
        _isFrontAttackCombo2 = Animator.StringToHash(FrontAttackCombo2);
        _isFrontAttackCombo3 = Animator.StringToHash(FrontAttackCombo3);
        _isAirAttackDownCombo1 = Animator.StringToHash(AirAttackDown_Combo1);
        _isHitFront = Animator.StringToHash(HitFront);
        _isStunHit = Animator.StringToHash(StunHit);
    }

    /// <summary>
    /// Start is called before the first frame update.
    /// </summary>
    private void Start()
    {

    }

    /// <summary>
    /// Performs the run attack animation.
    /// </summary>
    public void PerformRunAttack()
    {
        // A trigger stays set until a transition uses it, so firing one the current Animator state
        // cannot use leaves it pending for later.
        _animator.SetTrigger(_isRunAttackHash);
    }

    /// <summary>
    /// Performs the knock down front animation.
    /// </summary>
    public void PerformKnockDownFront()
    {
        _animator.SetTrigger(_isKnockDownFront);
    }

    /// <summary>
    /// Performs the uppercut attack animation.
    /// </summary>
    public void PerformUppercutAttack()
    {
        _animator.SetTrigger(_isUppercutAttack);
    }

    /// <summary>
    /// Performs the knock down high animation.
    /// </summary>
    public void PerformKnockDownHigh()
    {
        _animator.SetTrigger(_isKnockDownHigh);
    }

    /// <summary>
    /// Performs the front attack combo 1 animation.
    /// </summary>
    public void PerformFrontAttackCombo1()
    {
        _animator.SetTrigger(_isFrontAttackCombo1);
    }

    /// <summary>
    /// Performs the front attack combo 2 animation.
    /// </summary>
    public void PerformFrontAttackCombo2()
    {
        _animator.SetTrigger(_isFrontAttackCombo2);
    }

    /// <summary>
    /// Performs the front attack combo 3 animation.
    /// </summary>
    public void PerformFrontAttackCombo3()
    {
        _animator.SetTrigger(_isFrontAttackCombo3);
    }

    /// <summary>
    /// Performs the air attack down combo 1 animation.
    /// </summary>
    public void PerformAirAttackDownCombo1()
    {
        _animator.SetTrigger(_isAirAttackDownCombo1);
    }

    /// <summary>
    /// Performs the hit front animation.
    /// </summary>
    public void PerformHitFront()
    {
        _animator.SetTrigger(_isHitFront);
    }

    /// <summary>
    /// Performs the block attack animation.
    /// </summary>
    public void PerformBlockAttack()
    {
        _animator.SetTrigger(_isBlockAttackHash);
    }

    /// <summary>
    /// Performs the stun hit animation.
    /// </summary>
    public void PerformStunHit()
    {
        // Fired when the stun state starts; the stand-up clip that the stun state waits for must
        // follow this trigger in the Animator.
        _animator.SetTrigger(_isStunHit);
    }
}
