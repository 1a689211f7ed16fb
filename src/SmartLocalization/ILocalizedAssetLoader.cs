using System;
using UnityEngine;

namespace SmartLocalization
{
    /// <summary>
    /// Editor only interface for loading an asset from a non scene editor.
    /// </summary>
    internal interface ILocalizedAssetLoader
    {
        /// <summary>
        /// T must derive from UnityEngine.Object, so plain C# types cannot be requested.
        /// </summary>
        T LoadAsset<T>(string assetKey, string languageCode) where T : UnityEngine.Object;
    }
}
