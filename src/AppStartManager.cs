using UnityEngine;

/// <summary>
/// Start-up of the app. Loading is the player's inventory (which CloudManager loads), so
/// LoadingProgress is 1 once it is there.
/// </summary>
public class AppStartManager : MonoBehaviour
{
    public static float LoadingProgress
    {
        get { return PlayerInventory.HasLoaded ? 1f : 0f; }
    }
}
