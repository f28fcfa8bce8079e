/*
 * Turns this object's forward axis toward the main camera every frame.
 */
using UnityEngine;

public class LookAtCamera : MonoBehaviour
{
    private Camera _cam;
    private Transform _tr;

    private void Awake()
    {
        _cam = Camera.main;
        _tr = GetComponent<Transform>();
    }

    private void Update()
    {
        _tr.forward = _cam.transform.position - _tr.position;
    }
}
