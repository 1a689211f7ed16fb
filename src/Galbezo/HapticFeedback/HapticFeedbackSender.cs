/*
 * Component wrapper so haptic calls can be made on a scene object. Each public method passes its
 * style unchanged to the same-named static HapticFeedbackPlugin method.
 */
using UnityEngine;

namespace Galbezo.HapticFeedback
{
    public class HapticFeedbackSender : MonoBehaviour
    {
        public void ImpactOccured(ImpactFeedbackStyle style)
        {
            HapticFeedbackPlugin.ImpactOccured(style);
        }

        public void ImpactPrepare(ImpactFeedbackStyle style)
        {
            HapticFeedbackPlugin.ImpactPrepare(style);
        }

        public void ImpactRelease(ImpactFeedbackStyle style)
        {
            HapticFeedbackPlugin.ImpactRelease(style);
        }
    }
}
