/*
 * Static entry points for impact feedback, each taking an ImpactFeedbackStyle;
 * HapticFeedbackSender forwards its calls here.
 */
using UnityEngine;

namespace Galbezo.HapticFeedback
{
    public static class HapticFeedbackPlugin
    {
        public static void ImpactOccured(ImpactFeedbackStyle style)
        {
        }

        public static void ImpactRelease(ImpactFeedbackStyle style)
        {
        }

        public static void ImpactPrepare(ImpactFeedbackStyle style)
        {
        }
    }
}
