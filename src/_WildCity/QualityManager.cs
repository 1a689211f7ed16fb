using UnityEngine;

namespace _WildCity
{
    /// <summary>
    /// The player's graphics quality, kept in PlayerPrefs and handed to Unity's quality levels.
    /// </summary>
    public static class QualityManager
    {
        public enum QualityLevel
        {
            Low,
            Medium,
            High
        }

        private const string PrefsKey = "quality";

        public static QualityLevel CurrentQualityLevel
        {
            get { return (QualityLevel) PlayerPrefs.GetInt(PrefsKey, (int) QualityLevel.High); }
            set
            {
                PlayerPrefs.SetInt(PrefsKey, (int) value);
                QualitySettings.SetQualityLevel((int) value, true);
            }
        }
    }
}
