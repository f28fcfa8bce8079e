using UnityEngine;

public static partial class Prefabs
{
    private static GameObject _spawnPoint;

    /// <summary>
    /// A spawn point: a solid SpawnPlatform (3 x 0.3 x 1.5) whose top is at the object's origin, and
    /// the SpawnPosition a fighter is put at, standing on it.
    /// </summary>
    public static GameObject SpawnPoint => _spawnPoint ??= EngineHost.BuildPrefab("SpawnPoint", root =>
    {
        SpawnPoint spawnPoint = root.AddComponent<SpawnPoint>();
        spawnPoint.SpawnPosition = UI.Object("SpawnPosition", root).transform;
        spawnPoint.SpawnPlatform = UI.Box("SpawnPlatform", root, new Vector3(0f, -0.15f, 0f), new Vector3(3f, 0.3f, 1.5f)).gameObject;
    });
}
