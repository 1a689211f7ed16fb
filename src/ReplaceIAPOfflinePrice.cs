/*
 * When the device has no network, a few frames after start it replaces a price text with the
 * localized buy label. With any network it leaves the text alone.
 */
using System.Collections;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

public class ReplaceIAPOfflinePrice : MonoBehaviour
{
    public Text PriceText; 

    // Use this for initialization
    private void Start()
    {
        StartCoroutine(UpdateOfflinePrice());
    }

    IEnumerator UpdateOfflinePrice()
    {
        if(Application.internetReachability != NetworkReachability.NotReachable)
            yield break;

        //Wait a few frames before replacing the price
        yield return null;
        yield return null;
        yield return null;

        PriceText.text = LanguageManager.Instance.GetTextValue("Menu.Button.Buy");
    }
}
