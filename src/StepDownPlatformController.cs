using UnityEngine;

/// <summary>
/// Whether the fighter may step down through platforms, switched by enabled.
/// </summary>
public class StepDownPlatformController : MonoBehaviour
{
}
