/*
 * Extension that looks up any key string as localized text through LanguageManager.
 */
using UnityEngine;
using SmartLocalization;

public static class StringExtensions
{
    public static string Localize(this string key)
    {
        return LanguageManager.Instance.GetTextValue(key);
    }
}
