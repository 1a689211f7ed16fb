// Stand-in for the rewarded-ad check of the free-life button: ads are a service that is not
// rebuilt, so no ad is ever ready.
using UnityEngine;

public class FreeLifeButton : MonoBehaviour
{
    public static bool IsAdReady()
    {
        return false;
    }
}
