/*
 * Holds a fighter's hit flag, hit multiplier and hit direction.
 */
using UnityEngine;

public class HitLogic : MonoBehaviour
{
    public bool WasHit;
    public int HitMultiplier { get; set; } = 1;
    public Vector3 HitDirection { get; set; }
    
    private void Start() {
    }
}
