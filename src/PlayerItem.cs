/*
 * Shows one player's row in the room list. It displays the nickname, and the arrows cycle an
 * avatar index kept in that player's custom properties under "playerAvatar". SetPlayerInfo binds
 * the row and seeds the local table. Every row hears every player's property changes and reacts
 * only to its own player's.
 */
using UnityEngine;
using UnityEngine.UI;
using Photon.Pun;
using Photon.Realtime;
using ExitGames.Client.Photon;

public class PlayerItem : MonoBehaviourPunCallbacks
{
    public Text PlayerName;
    private Image _backgroundImage;
    public Color HighlightColor;

    public GameObject leftArrowButton;
    public GameObject rightArrowButton;

    public Image PlayerAvatar;
    public GameObject[] Avatars;

    /// <summary>
    /// Local copy holding only "playerAvatar"; the arrow clicks send the whole table.
    /// </summary>
    private Hashtable _playerProperties = new Hashtable();
    private Player _player;

    void Start()
    {

    }
    public void SetPlayerInfo(Player player)
    {
        _player = player;
        PlayerName.text = player.NickName;

        UpdatePlayerItem(player);
    }

    /// <summary>
    /// Highlights the row's own Image as its background.
    /// </summary>
    public void ApplyLocalChanges()
    {

        _backgroundImage = GetComponent<Image>();
        _backgroundImage.color = HighlightColor;
        // The arrows appear only through this call, so only rows given it can change an avatar.
        leftArrowButton.SetActive(true);
        rightArrowButton.SetActive(true);
    }

    public void OnClickLeftArrow()
    {
        // Requires SetPlayerInfo to have stored an int. Wraps downward: with 3 avatars, 0 becomes
        // 2.
        if ((int)_playerProperties["playerAvatar"] == 0)
        {
            _playerProperties["playerAvatar"] = Avatars.Length - 1;
        }
        else
        {
            _playerProperties["playerAvatar"] = (int)_playerProperties["playerAvatar"] - 1;
        }

        PhotonNetwork.SetPlayerCustomProperties(_playerProperties);
    }
    public void OnClickRightArrow()
    {
        // Wraps upward: with 3 avatars, 2 becomes 0.
        if ((int)_playerProperties["playerAvatar"] == Avatars.Length - 1)
        {
            _playerProperties["playerAvatar"] = 0;
        }
        else
        {
            _playerProperties["playerAvatar"] = (int)_playerProperties["playerAvatar"] + 1;
        }

        PhotonNetwork.SetPlayerCustomProperties(_playerProperties);
    }

    public override void OnPlayerPropertiesUpdate(Player targetPlayer, Hashtable changedProps)
    {
        // Filters out updates for other players, since each row receives them all.
        if (_player == targetPlayer)
        {
            if (PhotonNetwork.InRoom)
            {
                UpdatePlayerItem(targetPlayer);
            }
        }
    }

    /// <summary>
    /// Copies the avatar index, or 0 when none is set; only the local player's own row writes that
    /// 0 back, once (writing on every update echoed the update between clients without end).
    /// </summary>
    void UpdatePlayerItem(Player player)
    {


        if (player.CustomProperties.ContainsKey("playerAvatar"))
        {
            // Stored as an int, so the arrow clicks can cast it back.
            _playerProperties["playerAvatar"] = (int)player.CustomProperties["playerAvatar"];
        }
        else
        {   
            //I want to give the playerProperties["playerAvatar"] to Avatar 0
            _playerProperties["playerAvatar"] = 0;
            if (player.IsLocal)
            {
                PhotonNetwork.SetPlayerCustomProperties(_playerProperties);
            }
        }
    }
}
