/*
 * Moves a remote copy of a player smoothly toward the pose its owner last sent through Photon. The
 * owner writes position and rotation on each serialization tick. Other clients store them as the
 * target along with the packet's send time. Update then interpolates from the displayed pose to
 * that target over the gap between the last two packets. ReceiveData pauses this, and IsNotSynced
 * delays it by FrameToWait frames.
 */
using Photon.Pun;
using UnityEngine;
using UnityEngine.InputSystem;

public class NetworkPlayer : MonoBehaviourPun, IPunObservable
{
    Vector3 latestPos;
    Quaternion latestRot = Quaternion.identity;

    Vector3 positionAtLastPacket = Vector3.zero;
    Quaternion rotationAtLastPacket = Quaternion.identity;

    float currentTime = 0f;
    double currentPacketTime = 0f;
    double lastPacketTime = 0f;

    public PlayerStateMachine Player;

    [field: SerializeField]
    public bool ReceiveData { get; set; } = true;

    public bool IsNotSynced { get; set; } = false;

    public int FrameCounter { get; set; } = 0;

    public int FrameToWait = 20;

    private void Awake()
    {
        Player = GetComponent<PlayerStateMachine>();
    }

    public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if (stream.IsWriting)
        {
            // The receiving side must read in this same order: position first, then rotation.
            stream.SendNext(transform.position);
            stream.SendNext(transform.rotation);
            return;
        }

        latestPos = (Vector3)stream.ReceiveNext();
        latestRot = (Quaternion)stream.ReceiveNext();

        // Restarting the clock and taking the current transform as the start point makes
        // interpolation continue from wherever the object is shown, not from the previous packet.
        currentTime = 0f;

        lastPacketTime = currentPacketTime;
        currentPacketTime = info.SentServerTime;

        positionAtLastPacket = transform.position;
        rotationAtLastPacket = transform.rotation;
    }

    void Update()
    {
        // We get count as lag as the time between the last two packets.

        // When player is remote
        if (!photonView.IsMine && ReceiveData)
        {
            // Set by a hit confirmation. With FrameToWait 20, the counter returns early on frames
            // 1 to 19; on frame 20 the flag clears and interpolation resumes that same frame.
            if (IsNotSynced)
            {
                FrameCounter++;
                if (FrameCounter < FrameToWait)
                    return;
                else
                {
                    IsNotSynced = false;
                    FrameCounter = 0;
                }


            }

            // Example: packets sent 0.1 s apart with 0.05 s elapsed give t = 0.5, halfway to the
            // target. Once t passes 1, Lerp clamps it, so the object holds at the target until the
            // next packet arrives.
            double timeToReachGoal = currentPacketTime - lastPacketTime;
            currentTime += Time.deltaTime;


            transform.position = Vector3.Lerp(positionAtLastPacket, latestPos, (float)(currentTime / timeToReachGoal));
            transform.rotation = Quaternion.Lerp(rotationAtLastPacket, latestRot, (float)(currentTime / timeToReachGoal));
        }
        else if (!photonView.IsMine)
        {
            Debug.Log("Working in Local");
        }
    }


    private void SyncMovement()
    {
        if (!IsNotSynced || FrameCounter > FrameToWait)
        {
            double timeToReachGoal = currentPacketTime - lastPacketTime;
            currentTime += Time.deltaTime;

            transform.position = Vector3.Lerp(positionAtLastPacket, latestPos, (float)(currentTime / timeToReachGoal));
            transform.rotation = Quaternion.Lerp(rotationAtLastPacket, latestRot, (float)(currentTime / timeToReachGoal));


            if (IsNotSynced)
                IsNotSynced = false;
        }
    }

}
