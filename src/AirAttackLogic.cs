using UnityEngine;

/// <summary>
/// Holds air attack damage only; no per-frame logic runs here.
/// </summary>
public class AirAttackLogic : MonoBehaviour
{
    public int AttackDamage = 35;
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
