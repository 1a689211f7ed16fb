// Stand-in for SmartLocalization's LanguageManager and SmartCultureInfo: texts come from the JSON language files in Resources/Localization.
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace SmartLocalization
{
    public class SmartCultureInfo
    {
        public string languageCode;
        public string englishName;
        public string nativeName;
    }

    public class LanguageManager : MonoBehaviour
    {
        const string LanguageFolder = "Localization/";
        const string DefaultLanguageCode = "en";

        static LanguageManager _instance;

        List<SmartCultureInfo> _supportedLanguages;
        Dictionary<string, string> _texts;

        public event ChangeLanguageEventHandler OnChangeLanguage;

        /// <summary>
        /// Created on first use; starts in the language stored under "lang" by the language menu,
        /// or in English.
        /// </summary>
        public static LanguageManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    GameObject go = new GameObject("LanguageManager");
                    DontDestroyOnLoad(go);
                    _instance = go.AddComponent<LanguageManager>();
                    _instance._supportedLanguages = JsonConvert.DeserializeObject<List<SmartCultureInfo>>(Resources.Load<TextAsset>(LanguageFolder + "Languages").text);
                    _instance.ChangeLanguage(PlayerPrefs.GetString("lang", DefaultLanguageCode));
                }
                return _instance;
            }
        }

        public static bool HasInstance
        {
            get { return _instance != null; }
        }

        public SmartCultureInfo CurrentlyLoadedCulture { get; private set; }

        public List<SmartCultureInfo> GetSupportedLanguages()
        {
            return _supportedLanguages;
        }

        public void ChangeLanguage(string languageCode)
        {
            _texts = JsonConvert.DeserializeObject<Dictionary<string, string>>(Resources.Load<TextAsset>(LanguageFolder + languageCode).text);
            CurrentlyLoadedCulture = _supportedLanguages.Find(c => c.languageCode == languageCode);
            Debug.Log("LanguageManager: language " + languageCode + " loaded");
            if (OnChangeLanguage != null)
            {
                OnChangeLanguage(this);
            }
        }

        /// <summary>
        /// A key missing from the language file comes back as the key itself.
        /// </summary>
        public string GetTextValue(string key)
        {
            string text;
            return _texts.TryGetValue(key, out text) ? text : key;
        }

        public Texture GetTexture(string key)
        {
            return Resources.Load<Texture>(LanguageFolder + CurrentlyLoadedCulture.languageCode + "/" + key);
        }
    }
}
