using Photon.Pun;
using Photon.Realtime;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row in the fighter selection list; the row's player's avatar index is kept in the
/// "playerFighterAvatar" custom property.
/// </summary>
public class FighterPlayerItem : MonoBehaviourPunCallbacks
{
    //Data

    private ExitGames.Client.Photon.Hashtable _playerProperties = new ExitGames.Client.Photon.Hashtable();


    //UI references
    public Text PlayerName;
    private Image _backgroundImage;
    public Color HighlightColor;
    public GameObject leftArrowButton;
    public GameObject rightArrowButton;
    public Image FighterPreviewAvatar;
    public GameObject[] FighterPlayerAvatar;
    Player _player;


    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Called for the local player's row only, so only that row is highlighted and shows the
    /// arrows.
    /// </summary>
    public void ApplyLocalChanges()
    {
        _backgroundImage = GetComponent<Image>();
        _backgroundImage.color = HighlightColor;
        leftArrowButton.SetActive(true);
        rightArrowButton.SetActive(true);
    }

    public void SetPlayerInfo(Player player)
    {
        //Then update the player item's sprite to it
        _player = player;
        UpdateFighterPlayerItem(player);
    }

    /// <summary>
    /// This callback fires for every player's property change, so each row reacts only to its own
    /// player.
    /// </summary>
    public override void OnPlayerPropertiesUpdate(Player targetPlayer, ExitGames.Client.Photon.Hashtable changedProps)
    {
        if(_player == targetPlayer)
        {
            UpdateFighterPlayerItem(targetPlayer);
        }
    }

    /// <summary>
    /// Requires SetPlayerInfo to have run first, so the key is present in _playerProperties. Wraps
    /// around: with 3 avatars, 0 becomes 2.
    /// </summary>
    public void OnClickLeftArrow()
    {
        //looking at playerFighterAvatar / make sure playerFighterAvatar/amount of object is always <FighterPlayerAvatar.Length
        if ((int)_playerProperties["playerFighterAvatar"] == 0)
        {
            _playerProperties["playerFighterAvatar"] = FighterPlayerAvatar.Length - 1;
        }
        else
        {
            _playerProperties["playerFighterAvatar"] = (int)_playerProperties["playerFighterAvatar"] - 1;
        }

        // The row's view updates when the property change comes back through
        // OnPlayerPropertiesUpdate.
        PhotonNetwork.SetPlayerCustomProperties(_playerProperties);
    }

    /// <summary>
    /// Wraps around: with 3 avatars, index 2 becomes 0.
    /// </summary>
    public void OnClickRightArrow()
    {
        if ((int)_playerProperties["playerFighterAvatar"] == FighterPlayerAvatar.Length - 1)
        {
            _playerProperties["playerFighterAvatar"] = 0;
        }
        else
        {
            _playerProperties["playerFighterAvatar"] = (int)_playerProperties["playerFighterAvatar"] + 1;
        }

        PhotonNetwork.SetPlayerCustomProperties(_playerProperties);
    }

    private void UpdateFighterPlayerItem(Player player)
    {
        //Changes in the Hashtable (Hashtable -->  stores the key-value structure (adding items based on an index))
        if (player.CustomProperties.ContainsKey("playerFighterAvatar"))
        {
            // Copies the server value so the next arrow click starts from what every client sees.
            _playerProperties["playerFighterAvatar"] = (int)player.CustomProperties["playerFighterAvatar"];
        }
        else
        {
            // Every client shows 0 until the property is set.
            _playerProperties["playerFighterAvatar"] = 0;  //This is so on arrow button clicking, the displayed gameobject moves + whichever object is instantiated at the end gets updated as the avatar for THAT particular avatar
            // Only the local player's own row writes that 0 back, once.
            if (player.IsLocal)
            {
                PhotonNetwork.SetPlayerCustomProperties(_playerProperties);
            }
        }
    }
}
