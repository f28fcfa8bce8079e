/*
 * Displays a builder's special-ability charge on a progress bar and tints the ability icon by
 * availability. Setup must run first, because Update does nothing until a builder is assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuilderSpecialAbilityUIManager : MonoBehaviour
{
    public BuilderManager Player;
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

        ProgressBar.current = (int)Player.SpecialAbilities.Charge;
        IconImage.color = Player.SpecialAbilities.IsSpecialAbilityAvailable ? ReadyIconColor : NotReadyIconColor;
    }

    public void Setup(BuilderManager builder)
    {
        Player = builder;
        // Unlike Player and ProgressBar, IconImage has no null guard in either method, so it must
        // be assigned before Setup runs.
        IconImage.sprite = Player.SpecialAbilities.SpecialAbilityData.Icon;
    }
}
