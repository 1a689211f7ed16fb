// Stand-in for the game's rewarded-ad service, which is not rebuilt: no ad is ever ready, so no ad
// is shown and no ad reward is handed out.
using System;
using UnityEngine;

public class AdManager
{
    public static readonly AdManager Instance = new AdManager();

    string _adName;

    public void SetAdData(Action onRewarded, string adName)
    {
        _adName = adName;
    }

    public void ShowAd()
    {
        Debug.Log("AdManager: no ad ready for " + _adName);
    }
}
