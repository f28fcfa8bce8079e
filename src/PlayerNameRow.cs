/*
 * Fills one lobby row with either a player's team color, host badge and name, or a waiting
 * placeholder while the slot is empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerNameRow : MonoBehaviour
{
    public Image PlayerColorImage;
    public Image HostImage;
    public Text PlayerNameText;

    public void SetPlayerData(Color teamColor, bool isHost, string playerName)
    {
        // The color swatch is re-enabled here because SetSearching hides it.
        PlayerColorImage.gameObject.SetActive(true);
        PlayerColorImage.color = teamColor;

        HostImage.gameObject.SetActive(isHost);
        PlayerNameText.text = playerName;
    }

    public void SetSearching()
    {
        PlayerColorImage.gameObject.SetActive(false);
        HostImage.gameObject.SetActive(false);
        PlayerNameText.text = "Waiting for player...";
    }
}
