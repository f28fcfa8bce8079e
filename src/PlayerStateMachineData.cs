/*
 * Base class holding a fighter's animation references and the boolean flags that describe its
 * current movement, attack and hit state. PlayerStateMachine derives from it, fills animator and
 * AnimatorTriggerController in its Awake, and draws gizmos at the four attack point transforms.
 */
using UnityEngine;
using Photon.Pun;

public class PlayerStateMachineData : MonoBehaviourPun
{
    //animator and animations variables

    [Header("Animation Properties")]
    public Animator animator;
    public PlayerAnimationTriggerController AnimatorTriggerController;
    /// <summary>
    /// The attack points may be left unassigned; the gizmo drawing skips any that are null.
    /// </summary>
    public Transform rightLegAttackPoint;
    public Transform leftLegAttackPoint;
    public Transform rightArmAttackPoint;
    public Transform leftArmAttackPoint;

    // animation booleans
    // Jumping
    public bool IsJumpingState 
    {
        get;
        set;
    }
    public bool IsDoubleJumpingState 
    {
        get;
        set;
    }

    // Ground Movement
    public bool IsIdleState
    {
        get;
        set;
    }
    public bool IsWalkState
    {
        get;
        set;
    }
    public bool IsRunState
    {
        get;
        set;
    }
    public bool IsDashState
    {
        get;
        set;
    }
    // Air & Ledge Movement
    public bool IsClimbingState
    {
        get;
        set;
    }
    public bool IsFallingState 
    {
        get;
        set;
    }
    // Attacks
    public bool IsRunAttackState
    {
        get;
        set;
    }
    public bool IsRunHitState 
    {
        get;
        set;
    }
    public bool IsIdleHitState 
    {
        get;
        set;
    }
    public bool IsUppercutHitState 
    {
        get;
        set;
    }
    /// <summary>
    /// This is an input flag rather than a state flag; PlayerStateMachine.OnAttack writes it from
    /// the attack action.
    /// </summary>
    public bool IsAttackPressed
    {
        get;
        set;
    }
    public bool IsIdleAttackState
    {
        get;
        set;
    }
    public bool IsUppercutAttackState
    {
        get;
        set;
    }
    public bool IsAirAttackState
    {
        get;
        set;
    }

    public bool IsStunHitState
    {
        get;
        set;
    }

    public bool IsAnimationStarted
    {
        get;
        set;
    }

    
}
