/*
 * Keeps the GUIText on this object showing the LanguageManager text for localizedKey. It is filled
 * at Start and again on each language change, and the subscription is removed on destroy.
 */
using UnityEngine;

namespace SmartLocalization
{
    public class LocalizedGUIText : MonoBehaviour
    {
        public string localizedKey = "INSERT_KEY_HERE";

        void Start()
        {
            LanguageManager manager = LanguageManager.Instance;
            manager.OnChangeLanguage += new ChangeLanguageEventHandler(OnChangeLanguage);
            // Called once directly so the text is set before any language change fires.
            OnChangeLanguage(manager);
        }

        void OnDestroy()
        {
            if (LanguageManager.HasInstance)
            {
                // A new delegate for the same method still removes the earlier one, since delegate
                // equality compares target and method.
                LanguageManager.Instance.OnChangeLanguage -= new ChangeLanguageEventHandler(OnChangeLanguage);
            }
        }

        void OnChangeLanguage(LanguageManager languageManager)
        {
            GetComponent<GUIText>().text = LanguageManager.Instance.GetTextValue(localizedKey);
        }
    }
}
