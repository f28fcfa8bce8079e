using UnityEngine;

/// <summary>
/// Marks whether the fighter may step down through platforms; RPC_CombatCall only switches it on
/// and off on the other clients, and nothing else reads it.
/// </summary>
public class StepDownPlatformController : MonoBehaviour
{
}
