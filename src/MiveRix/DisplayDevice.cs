using UnityEngine;

namespace MiveRix
{
    /// <summary>
    /// Screen density helpers, so drag distances in pixels can be turned into physical lengths.
    /// </summary>
    public static class DisplayDevice
    {
        /// <summary>
        /// Used when the device reports no dpi (Screen.dpi is 0).
        /// </summary>
        private const float DefaultDpi = 160f;

        public static float DotsPerCentimeter
        {
            get { return (Screen.dpi > 0 ? Screen.dpi : DefaultDpi) / 2.54f; }
        }
    }
}
