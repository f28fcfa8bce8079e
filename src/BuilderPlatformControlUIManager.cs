/*
 * Shows one platform's build cooldown and readiness for a builder. Setup picks the icon for the
 * platform at PlatformIndex, and Update then refreshes the bar and the icon tint every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuilderPlatformControlUIManager : MonoBehaviour
{
    public int PlatformIndex;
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

        // The returned fraction is multiplied by 100 and truncated, so 0.456 shows as 45 on the
        // bar.
        ProgressBar.current = (int)(Player.BuildLogic.GetRemainingCooldownTimeInPercentage(PlatformIndex) * 100);
        IconImage.color = Player.BuildLogic.IsPlatformBuildable(PlatformIndex) ? ReadyIconColor : NotReadyIconColor;
    }

    public void Setup(BuilderManager builder)
    {
        Player = builder;

        var platformData = builder.BuildLogic.GetPlatformDataFromIndex(PlatformIndex);
        IconImage.sprite = platformData.platformIcon;
    }
}
