/*
 * Moves the attached CharacterController along direction at 7 units per second, one lockstep game
 * frame at a time; at 18 frames per second each step is about 0.39 units.
 */
using UnityEngine;

public class MovementFrameObject : MonoBehaviour, IHasGameFrame
{
    CharacterController characterController;

    public Vector3 direction = new Vector3();

    public bool Finished { get;}


    public void GameFrameTurn(int gameFramesPerSecond)
    {
        characterController.Move(direction * 7f / gameFramesPerSecond);
    }

    void Awake()
    {
        characterController = GetComponent<CharacterController>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
