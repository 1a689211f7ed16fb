using System;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Localizes several texts of a shop package item. Each key may hold "{0}", which is replaced by
/// the package name, e.g. "Shop.{0}.Title" gives "Shop.starterPackage.Title".
/// </summary>
public class LocalizeMultiTexts : MonoBehaviour
{
    [Serializable]
    private class LocalizedText
    {
        public Text Text;
        public string Key;
    }

    [SerializeField] private LocalizedText[] _texts;

    public void SetPackage(ShopPackages.Packages package)
    {
        foreach (var localizedText in _texts)
        {
            localizedText.Text.text = LanguageManager.Instance.GetTextValue(string.Format(localizedText.Key, package));
        }
    }
}
