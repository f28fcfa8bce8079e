using Photon.Pun;
using UnityEngine;

public static partial class Prefabs
{
    private static GameObject _lockStepPlayer;

    /// <summary>
    /// The lockstep scene's networked player: PlayerMovement turns its "Move" input into Movement
    /// actions and MovementFrameObject moves its CharacterController. Registered in Resources under
    /// its name, as FighterSpawner instantiates it.
    /// </summary>
    public static GameObject LockStepPlayer => _lockStepPlayer ??= Resource(EngineHost.BuildPrefab("LockStepPlayer", root =>
    {
        root.AddComponent<PhotonView>();
        root.AddComponent<CharacterController>();
        root.AddComponent<MovementFrameObject>();
        root.AddComponent<PlayerMovement>();
        Actions(root, "Player", new[] { "Move" });
    }));
}
