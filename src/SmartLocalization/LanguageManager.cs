using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace SmartLocalization
{
    /// <summary>
    /// ChangeLanguageEventHandler
    /// </summary>
    public delegate void ChangeLanguageEventHandler(LanguageManager thisLanguageManager);

    /// <summary>
    /// Localized Object Type
    /// </summary>
    public enum LocalizedObjectType
    {
        /// String (default)
        STRING,
        /// UnityEngine.GameObject
        GAME_OBJECT,
        /// UnityEngine.AudioClip / UnityEngine.AudioSource
        AUDIO,
        /// UnityEngine.Texture2D
        TEXTURE,
        /// UnityEngine.TextAsset
        TEXT_ASSET,
        /// UnityEngine.Font
        FONT,
        /// Invalid
        INVALID
    }
}
