using UnityEngine;

/// <summary>
/// Moves its object up at a set speed, from a delay after StartMovingDelayed until StopMoving.
/// </summary>
public class MoveUpwards : MonoBehaviour
{
    public float Speed = 0.5f;

    private bool _isMoving;
    private float _moveStartTime;

    public void StartMovingDelayed(float seconds)
    {
        _moveStartTime = Time.time + seconds;
        _isMoving = true;
    }

    public void StopMoving()
    {
        _isMoving = false;
    }

    // -- Monobehaviour Functions --

    private void Update()
    {
        if (_isMoving && Time.time >= _moveStartTime)
        {
            transform.position += Vector3.up * Speed * Time.deltaTime;
        }
    }
}
