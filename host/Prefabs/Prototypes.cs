using Photon.Pun;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The network prototypes' prefabs: the lobby's room and player rows, the room's player listing,
/// and the Resources prefabs their code instantiates over the network.
/// </summary>
public static partial class Prefabs
{
    private static RoomItem _roomItem;
    private static PlayerItem _playerItem;
    private static GameObject _playerListing;
    private static GameObject[] _playerFighterPrefabs;

    public static RoomItem RoomItemPrefab => _roomItem ??= EngineHost.BuildPrefab("RoomItem", root =>
    {
        RoomItem item = root.AddComponent<RoomItem>();
        root.AddComponent<Button>();
        ClickCall.Add(root, item, nameof(RoomItem.OnClickItem));
        UI.Text("RoomNameText", root);
        UI.Text("RoomSizeText", root);
        UI.Fill(item, root);
    }).GetComponent<RoomItem>();

    /// <summary>
    /// Its arrows show for every row (nothing calls ApplyLocalChanges) and it holds one avatar
    /// object per fighter prefab.
    /// </summary>
    public static PlayerItem PlayerItemPrefab => _playerItem ??= EngineHost.BuildPrefab("PlayerItem", root =>
    {
        PlayerItem item = root.AddComponent<PlayerItem>();
        UI.Text("PlayerName", root);
        UI.Image("PlayerAvatar", root);
        ClickCall.Add(UI.Button("LeftArrowButton", root).gameObject, item, nameof(PlayerItem.OnClickLeftArrow));
        ClickCall.Add(UI.Button("RightArrowButton", root).gameObject, item, nameof(PlayerItem.OnClickRightArrow));
        GameObject avatars = UI.Object("Avatars", root);
        item.Avatars = System.Array.ConvertAll(PlayerFighterPrefabs, fighter => UI.Object(fighter.name, avatars));
        item.HighlightColor = new Color(1f, 0.9f, 0.2f);
        UI.Fill(item, root);
    }).GetComponent<PlayerItem>();

    /// <summary>
    /// The room drivers' player row: its first child is the name text.
    /// </summary>
    public static GameObject PlayerListing => _playerListing ??= EngineHost.BuildPrefab("PlayerListing", root => UI.Text("PlayerName", root));

    /// <summary>
    /// One avatar per fighter character, registered in Resources under its name, as FighterSpawner
    /// instantiates them by name.
    /// </summary>
    public static GameObject[] PlayerFighterPrefabs => _playerFighterPrefabs ??= System.Array.ConvertAll(
        System.Enum.GetValues<FighterSetup.PlayerCharacter>(), character => NetworkAvatar(character.ToString()));

    /// <summary>
    /// Registers the PhotonPrefabs the room drivers and PhotonPlayer instantiate: the per-player
    /// objects with their PhotonPlayer (one for each room driver), and the fighter avatar.
    /// </summary>
    public static void RegisterPhotonPrefabs()
    {
        if (Resources.Load("PhotonPrefabs/FighterPlayerAvatar") != null)
        {
            return;
        }
        foreach (string player in new[] { "FighterNetworkPlayer", "FighterPlayerReyaPhotonNetwork" })
        {
            EngineHost.RegisterResource("PhotonPrefabs/" + player, EngineHost.BuildPrefab(player,
                root => root.AddComponent<PhotonView>().gameObject.AddComponent<PhotonPlayer>()));
        }
        EngineHost.RegisterResource("PhotonPrefabs/FighterPlayerAvatar", NetworkAvatar("FighterPlayerAvatar"));
    }

    /// <summary>
    /// A networked fighter avatar: a PhotonView, and a label that shows where it stands.
    /// </summary>
    private static GameObject NetworkAvatar(string name)
    {
        return Resource(EngineHost.BuildPrefab(name, root =>
        {
            root.AddComponent<PhotonView>();
            root.AddComponent<Text>();
            root.AddComponent<PositionLabel>();
        }));
    }
}

/// <summary>
/// A prefab button's saved onClick call, as the editor stores it: each clone wires its own button
/// to its own target (runtime listeners are not copied with a clone).
/// </summary>
public class ClickCall : MonoBehaviour
{
    public MonoBehaviour Target;
    public string Method;

    public static void Add(GameObject button, MonoBehaviour target, string method)
    {
        ClickCall call = button.AddComponent<ClickCall>();
        call.Target = target;
        call.Method = method;
    }

    // -- Monobehaviour Functions --

    private void Awake()
    {
        GetComponent<Button>().onClick.AddListener(() => EngineHost.CallMessage(Target, Method, null));
    }
}

/// <summary>
/// Shows its object's position in the object's Text, what the screen would show of an avatar.
/// </summary>
public class PositionLabel : MonoBehaviour
{
    // -- Monobehaviour Functions --

    private void Update()
    {
        GetComponent<Text>().text = transform.position.ToString();
    }
}
