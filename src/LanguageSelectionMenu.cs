/*
 * Builds one toggle per supported language by cloning the first child. Picking a language changes
 * it in LanguageManager, stores its code in PlayerPrefs and swaps the language panel back to the
 * settings panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class LanguageSelectionMenu : MonoBehaviour
{
	[SerializeField] Graphic _bg;
	[SerializeField] GameObject _panel;
	[SerializeField] Graphic _settingsBg;
	[SerializeField] GameObject _settingsPanel;
    public void Awake()
    {
        // The first child serves as a template; it is hidden after cloning so only the clones
        // show.
        Transform defaultTransform = transform.GetChild(0); 
		List<SmartCultureInfo> supportedLanguages = LanguageManager.Instance.GetSupportedLanguages();
        for (int i = 0; i < supportedLanguages.Count; i++)
        {
			SmartCultureInfo language = supportedLanguages[i];
            Transform t = Instantiate(defaultTransform);
            t.SetParent(transform);
            t.localScale = Vector3.one;
            t.GetComponentInChildren<Text>().text = UppercaseFirst (language.nativeName);
            Toggle tog = t.GetComponent<Toggle>();
            // isOn is set before the listener is added, so marking the current language does not
            // trigger a change.
            tog.isOn = LanguageManager.Instance.CurrentlyLoadedCulture == language;
            tog.onValueChanged.AddListener (o =>
            {
                // Only switching on acts; the toggle being turned off is ignored.
                if (o)
                {
                    LanguageSelect (language);
					Hide ();
                }
            });
        }
        defaultTransform.gameObject.SetActive(false);
    }

	void Hide ()
	{
		_panel.SetActive(false);
		_bg.raycastTarget = false;
		_settingsPanel.SetActive(true);
		_settingsBg.raycastTarget = true;
	}

    string UppercaseFirst(string s)
    {
        // Capitalises only the first character, e.g. "español" becomes "Español".
        return char.ToUpper(s[0]) + s.Substring(1);
    }

    void LanguageSelect(SmartCultureInfo language)
    {
		LanguageManager.Instance.ChangeLanguage(language.languageCode);
        // Saved under the "lang" key.
        PlayerPrefs.SetString("lang", language.languageCode);
    }
}
