/*
 * Receives the combat and sync RPCs sent to one player's PhotonView. Hit RPCs store the hit
 * direction, flag the hit and switch the player's state machine to the matching hit state. Other
 * RPCs fire attack animations, move or place the character, or toggle NetworkPlayer. Through
 * NetworkPlayer, a blocking player stops being interpolated, and a confirmed hit restarts
 * interpolation after a frame delay. Awake gathers the PlayerStateMachine, the animation trigger
 * controller and the StepDownPlatformController from the same object.
 */
using Photon.Pun;
using UnityEngine;
using Photon.Realtime;

public class RPC_CombatCall : MonoBehaviourPun
{
    public PlayerStateMachine Player;

    public float HitDirection;

    Vector3 latestPos;
    Quaternion latestRot;

    Vector3 positionAtLastPacket = Vector3.zero;
    Quaternion rotationAtLastPacket = Quaternion.identity;

    float currentTime = 0f;
    double currentPacketTime = 0f;
    double lastPacketTime = 0f;

    PlayerAnimationTriggerController _triggerController;

    public StepDownPlatformController StepController;

    private void Awake()
    {
        Player = GetComponent<PlayerStateMachine>();
        // This needs Player from the line above, so the order of these lines matters.
        _triggerController = Player.GetComponent<PlayerAnimationTriggerController>();
        StepController = GetComponent<StepDownPlatformController>();
    }

    [PunRPC]
    void RPC_HitMultiplier(int attackMultiplier)
    {
        Player.HitLogic.HitMultiplier = attackMultiplier;
    }

    [PunRPC]
    void RPC_HitByRunAttack(Vector3 hitDirection)
    {
        Debug.Log("Receive RPC_HitByRunAttack");

        Player.HitLogic.HitDirection = hitDirection;
        Player.HitLogic.WasHit = true;

        Player.CurrentState.SwitchState(Player.States.HitByRunAttack());

    }

    [PunRPC]
    void RPC_HitByUpperCutAttack(Vector3 hitDirection)
    {
        Debug.Log("Receive RPC_HitByUpperCutAttack");

        Player.HitLogic.HitDirection = hitDirection;
        Player.HitLogic.WasHit = true;

        Player.CurrentState.SwitchState(Player.States.HitByUppercutAttack());

    }

    [PunRPC]
    void RPC_HitByIdleAttack(Vector3 hitDirection)
    {
        Debug.Log("Receive RPC_HitByIdleAttack");

        Player.HitLogic.HitDirection = hitDirection;
        Player.HitLogic.WasHit = true;

        Player.CurrentState.SwitchState(Player.States.HitByIdleAttack());

    }

    [PunRPC]
    void RPC_SendRunAttack()
    {
        _triggerController.PerformRunAttack();
    }

    [PunRPC]
    void RPC_SendHitAnim()
    {
        _triggerController.PerformKnockDownFront();
    }

    [PunRPC]
    void RPC_MovePlayer(float movement)
    {
        // The step uses the receiver's Time.deltaTime, so the distance moved depends on that
        // client's frame time; only x changes.
        Player.CharacterController.Move(new Vector3(movement, 0) * Time.deltaTime);
    }

    void HitByRunAttackSerialized(Vector3 hitDirection)
    {
        Debug.Log("HitByRunAttack RPC on My Player");
        Player.HitLogic.HitDirection = hitDirection;

        Player.CurrentState.SwitchState(Player.States.HitByRunAttack());
    }

    [PunRPC]
    void TakeControl()
    {
        // Asks Photon to make this client the owner of the player's view; whether that is granted
        // depends on the view's ownership setting.
        Player.photonView.RequestOwnership();
    }

    [PunRPC]
    void Send_Position(Vector3 currentPos)
    {
        Player.CharacterController.transform.position = currentPos;
    }

    #region Sync
    [PunRPC]
    void RPC_SendPosition(Vector3 position, Quaternion rotation)
    {
        transform.position = position;
        transform.rotation = rotation;
    }

    [PunRPC] void RPC_HitConfirm()
    {
        Debug.Log("Receive RPC_HitConfirm");

        Player.NetworkPlayer.IsNotSynced = true;
        // Restores the interpolation that RPC_BlockAttack turned off. IsNotSynced makes
        // NetworkPlayer wait FrameToWait frames before moving the copy again.
        Player.NetworkPlayer.ReceiveData = true;
    }

    //Player Blocking State

    [PunRPC] void RPC_BlockAttack(bool press)
    {
        Debug.Log("RPC_BlockAttack");

        // Freezes this copy where it is: NetworkPlayer stops interpolating until RPC_HitConfirm
        // sets ReceiveData back.
        Player.NetworkPlayer.ReceiveData = false;
        Player.BlockLogic.IsBlockPressed = press;
    }

    [PunRPC] void RPC_NoBlockAttack()
    {
        Player.BlockLogic.IsBlockAttackState = false;
    }
    #endregion

    public void SetupStepPlatform(bool isActive)
    {
        // RpcTarget.Others leaves the local StepController as it is; only the copies on other
        // clients are switched.
        photonView.RPC("RPC_SetupStepPlatform", RpcTarget.Others, isActive);
    }

    [PunRPC] void RPC_SetupStepPlatform(bool isActive)
    {
        StepController.enabled = isActive;
    }
}
