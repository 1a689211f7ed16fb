using UnityEngine;

namespace MiveRix
{
    /// <summary>
    /// Screen density helpers, so drag distances in pixels can be turned into physical lengths.
    /// </summary>
    public static class DisplayDevice
    {
        public static float DotsPerCentimeter
        {
            get { return Screen.dpi / 2.54f; }
        }
    }
}
