using Photon.Pun;
using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// Turns input into lockstep actions instead of moving directly. Movement is applied through
/// MovementFrameObject once actions are processed.
/// </summary>
public class PlayerMovement : MonoBehaviourPun
{
    public Vector3 direction = new Vector3();

    public CharacterController CharacterController { get; set; }

    MovementFrameObject movementFrameObject;

    void Awake()
    {
        CharacterController = GetComponent<CharacterController>();
        movementFrameObject = GetComponent<MovementFrameObject>();
    }

    /// <summary>
    /// Relies on SceneManagerLockStep's Awake having created GameFrameObjects; Awake runs before
    /// any Start in the scene.
    /// </summary>
    private void Start()
    {
        // Add movement object to scene frame objects, so it can do updates
        Singleton_Network<SceneManagerLockStep>.Instance.GameFrameObjects.Add(movementFrameObject);
    }

    //Use this instead of FixedUpdate. On update generate a lockstep action object, add to lockstep manager
    public void OnMove(InputValue value)
    {
        //x  - -1 is left, 1 is right, 0 is no movement.
        int x = 0;
        // Only the sign is kept, so partial stick tilt gives the same step as a key.
        float inputX = value.Get<Vector2>().x;

        //Only check + and - sign for controller joystick. Keyboard is set amounts
        if (inputX > 0f)
        {
            x = 1;
        } 
        else if (inputX < 0f)
        {
            x = -1;
        }
        

        // The ViewID lets every client find the object this action moves.
        Movement move = new Movement(photonView.ViewID, x);
        Singleton_Network<LockStepManager>.Instance.AddAction(move);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
