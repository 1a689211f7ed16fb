using _WildCity.Data;

namespace _WildCity.PowerUp
{
    /// <summary>
    /// While active, the next fall into water is survived; Player.Die uses the ring up.
    /// </summary>
    public class RescueRingPowerup : PowerupBase
    {
        public override PowerupType Type { get { return PowerupType.RescueRing; } }

        protected override void OnStart()
        {
            HapticFeedback();
        }
    }
}
