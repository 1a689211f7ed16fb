using _WildCity.Data;

namespace _WildCity.PowerUp
{
    /// <summary>
    /// While active the player cannot die and breaks through blockers; Player.Die and the moving
    /// platforms test for this type.
    /// </summary>
    public class InvincibilityPowerup : PowerupBase
    {
        public override PowerupType Type { get { return PowerupType.Invincibility; } }

        protected override void OnStart()
        {
            HapticFeedback();
        }
    }
}
