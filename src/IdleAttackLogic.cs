using UnityEngine;

/// <summary>
/// Damage for the three steps of the idle combo.
/// </summary>
public class IdleAttackLogic : MonoBehaviour
{
    public int AttackDamage_C1 = 10;
    public int AttackDamage_C2 = 15;
    public int AttackDamage_C3 = 30;
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
