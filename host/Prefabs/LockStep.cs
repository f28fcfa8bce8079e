using Photon.Pun;
using UnityEngine;
using UnityEngine.InputSystem;

public static partial class Prefabs
{
    private static GameObject _lockStepPlayer;

    /// <summary>
    /// The lockstep scene's networked player: PlayerMovement turns its "Move" input into Movement
    /// actions and MovementFrameObject moves its CharacterController. Registered in Resources under
    /// its name, as FighterSpawner instantiates it.
    /// </summary>
    public static GameObject LockStepPlayer
    {
        get
        {
            if (_lockStepPlayer == null)
            {
                _lockStepPlayer = EngineHost.BuildPrefab("LockStepPlayer", root =>
                {
                    root.AddComponent<PhotonView>();
                    root.AddComponent<CharacterController>();
                    root.AddComponent<MovementFrameObject>();
                    root.AddComponent<PlayerMovement>();
                    InputActionAsset actions = ScriptableObject.CreateInstance<InputActionAsset>();
                    actions.AddActionMap("Player").AddAction("Move");
                    root.AddComponent<PlayerInput>().actions = actions;
                });
                EngineHost.RegisterResource(_lockStepPlayer.name, _lockStepPlayer);
            }
            return _lockStepPlayer;
        }
    }
}
