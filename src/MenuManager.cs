/*
 * Once the player inventory has loaded, opens level selection on the level after the highest
 * reached. Each enable sets menu lighting and a 40 fps cap.
 */
using CloudOnce;
using UnityEngine;
using _WildCity;

public class MenuManager : MonoBehaviour
{
    private void Awake()
    {
        if(PlayerInventory.HasLoaded)
            Run();
        else
            PlayerInventory.Loaded += Run;
    }

    private void OnDestroy()
    {
        PlayerInventory.Loaded -= Run;
    }

    private void OnEnable()
    {
        MaterialSettings.Instance.SetupMenuLighting();
        Application.targetFrameRate = 40;
    }

    void Run()
    {
        // With LevelReached at 4, the menu opens on level 5.
        LevelSelectionMenu.LevelNumber = CloudVariables.LevelReached+1;
    }
}
