/*
 * Drives the builder's Animator "isMoving" flag from the movement controller's input state each
 * frame. When the match is online, only the copy owned by this client updates its Animator;
 * offline, every copy updates.
 */
using UnityEngine;
using Photon.Pun;

public class BuilderAnimationController : MonoBehaviourPun
{
    private BuilderManager _builderManager;
    private BuilderMovementController _builderMovementController;
    private Animator _animator;

    private int _isMovingHash;

    private void Awake()
    {
        _builderManager = GetComponent<BuilderManager>();
        _builderMovementController = GetComponent<BuilderMovementController>();
        _animator = GetComponent<Animator>();

        // Hashing the parameter name once here lets each SetBool call skip a string lookup.
        _isMovingHash = Animator.StringToHash("isMoving");
    }

    private void handleAnimation()
    {
        // The flag follows IsMovementPressed, which is set when movement input arrives, so the
        // walk animation tracks the stick rather than the actual displacement.
        _animator.SetBool(_isMovingHash, _builderMovementController.IsMovementPressed);
    }

    private void Update()
    {
        if (_builderManager.Online)
        {
            // Remote copies skip the update and leave their Animator state to whatever networking
            // drives it.
            if (!photonView.IsMine)
            {
                return;
            }

            handleAnimation();
            return;
        }

        handleAnimation();
    }
}
