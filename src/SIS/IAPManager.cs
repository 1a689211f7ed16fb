using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Assertions;
using UnityEngine.Purchasing;

namespace SIS
{
    /// <summary>
    /// IAP platform.
    /// </summary>
    public enum IAPPlatform
    {
        /// <summary>
        /// Members take implicit values from 0 in this order, so inserting or reordering one
        /// changes the value of every later member.
        /// </summary>
        GooglePlay,
        AppleAppStore,
        MacAppStore,
        WindowsStore,
        AmazonApps,
    }

    /// <summary>
    /// Verification type.
    /// </summary>
    public enum VerificationType
    {
        none,
        onStart,
        onPurchase,
        both
    }

    /// <summary>
    /// Remote type.
    /// </summary>
    public enum RemoteType
    {
        none,
        cached,
        overwrite,
    }
}
