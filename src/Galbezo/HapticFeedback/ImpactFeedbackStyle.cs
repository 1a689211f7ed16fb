/*
 * Names three haptic impact strengths, with implicit values 0, 1 and 2.
 */
using UnityEngine;

namespace Galbezo.HapticFeedback
{
    public enum ImpactFeedbackStyle
    {
        Light,
        Medium,
        Heavy
    }
}
