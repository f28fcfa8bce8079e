/*
 * Mirrors a builder's fuel onto a progress bar every frame once Setup has supplied the builder,
 * truncating the fuel to a whole number.
 */
using UnityEngine;

public class BuilderFuelUiManager : MonoBehaviour
{
    public BuilderManager Player;
    public ProgressBar ProgressBar;

    void Update()
    {
        if(Player == null || ProgressBar == null)
        {
            return;
        }

        ProgressBar.current = (int)Player.BuildLogic.Fuel;
    }

    public void Setup(BuilderManager builder)
    {
        Player = builder;

    }
}
