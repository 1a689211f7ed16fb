using UnityEngine;

/// <summary>
/// Start-up of the app: loads the player's inventory once; LoadingProgress reaches 1 when it is
/// done.
/// </summary>
public class AppStartManager : MonoBehaviour
{
    public static float LoadingProgress { get; private set; }

    private void Awake()
    {
        if (!PlayerInventory.HasLoaded)
        {
            PlayerInventory.Load();
        }
        LoadingProgress = 1;
    }
}
