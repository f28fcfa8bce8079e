/*
 * Holds the single PlatformManager in the scene and places platforms. PlacePlatform checks for
 * free space with a physics box enlarged by PlacingMargins. If the space is taken, it shows a
 * short-lived marker and returns false. Otherwise it creates the platform locally and, when
 * Online, asks every other client to create the same platform through an RPC. Each client
 * instantiates its own non-networked copy under this manager.
 */
using Photon.Pun;
using UnityEngine;


public class PlatformManager : MonoBehaviourPun
{
    public PlatformsInventorySO PlatformsInventory;
    public Vector2 PlacingMargins = new Vector2(1f, 1f);
    [Header("Placing margins")]
    public LayerMask PlacingCollisionLayerMask;
    [Header("PlatformNotBuildable")]
    public GameObject PlatformNotBuildablePrefab;
    GameObject _currentPlatformNotBuildableObject;
    [Space]
    public bool Online;
    public static PlatformManager Instance { get; private set; }

    void Awake()
    {
        // A second manager destroys its whole GameObject, and the first one stays as Instance.
        if (Instance != null && Instance != this)
            Destroy(gameObject);
        else
            Instance = this;
    }

    /// <summary>
    /// Place a platform at the given position. Returns true if the platform is instantiated.
    /// </summary>
    public bool PlacePlatform(PlatformData.PlatformType platformType, Vector3 platformPosition, int team)
    {
        // Heavy platforms are 9 units wide and all others 3; height and depth are the same for
        // every type.
        Vector3 size = platformType == PlatformData.PlatformType.Heavy ? new Vector3(9f, 0.3f, 1.5f) : new Vector3(3f, 0.3f, 1.5f);
        bool positionIsValid = IsPositionValid(platformPosition, size);
        if (!positionIsValid)
        {
            ShowPlatformNotBuildable(platformPosition, size);
            return false;
        }

        InstantiatePlatform(platformType, platformPosition, team);
        if (Online)
        {

            photonView.RPC("Rpc_PlacePlatform", RpcTarget.Others, new object[] { platformType, platformPosition, team });
        }

        return true;
    }

    bool IsPositionValid(Vector3 platformPosition, Vector3 platformSize)
    {
        // Margins pad only x and y. Example: a 3 x 0.3 x 1.5 platform with margins (1, 1) checks a
        // 5 x 2.3 x 1.5 box, with half extents 2.5, 1.15 and 0.75.
        Vector3 size = platformSize + 2 * new Vector3(PlacingMargins.x, PlacingMargins.y, 0);

        Collider[] collisionDetected = Physics.OverlapBox(platformPosition, size / 2, Quaternion.identity, PlacingCollisionLayerMask);

        bool collisionFound = collisionDetected.Length != 0;

        return !collisionFound;
    }

    void ShowPlatformNotBuildable(Vector3 platformPosition, Vector3 platformSize)
    {
        // Only one marker exists at a time, and it is scaled to the platform size without margins.
        if (_currentPlatformNotBuildableObject != null)
        {
            Destroy(_currentPlatformNotBuildableObject);
        }

        _currentPlatformNotBuildableObject = Instantiate(PlatformNotBuildablePrefab);
        _currentPlatformNotBuildableObject.transform.position = platformPosition;
        _currentPlatformNotBuildableObject.transform.localScale = platformSize;
    }

    void InstantiatePlatform(PlatformData.PlatformType platformType, Vector3 platformPosition, int team)
    {
        PlatformData platform = PlatformsInventory.GetPlatform(platformType);
        GameObject platformInstance = Instantiate(platform.Prefab);
        platformInstance.transform.SetParent(transform);

        platformInstance.transform.position = platformPosition;

        PlatformController platformController = platformInstance.GetComponent<PlatformController>();
        platformController.Setup(platformType, team);
    }

    [PunRPC] void Rpc_PlacePlatform(PlatformData.PlatformType platformType, Vector3 platformPosition, int team)
    {
        // Receivers skip the position check and do not re-send, so a placement does not echo back.
        InstantiatePlatform(platformType, platformPosition, team);
    }

}
