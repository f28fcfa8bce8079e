/*
 * Does the same job as the builder ability widget, but bound to a fighter's state machine. Setup
 * assigns the fighter and its ability icon, and Update then pushes charge and availability to the
 * bar and icon every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class FighterSpecialAbilityUIManager : MonoBehaviour
{
    public PlayerStateMachine Player;
    public ProgressBar ProgressBar;

    [Header("Icon")]
    public Image IconImage;
    public Color NotReadyIconColor;
    public Color ReadyIconColor;

    void Update()
    {
        if (Player == null || ProgressBar == null)
        {
            return;
        }

        // Charge is truncated to an int for the bar.
        ProgressBar.current = (int)Player.SpecialAbilities.Charge;
        IconImage.color = Player.SpecialAbilities.IsSpecialAbilityAvailable ? ReadyIconColor : NotReadyIconColor;
    }

    public void Setup(PlayerStateMachine fighter)
    {
        Player = fighter;
        IconImage.sprite = Player.SpecialAbilities.SpecialAbilityData.Icon;
    }
}
