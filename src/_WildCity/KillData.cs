/*
 * Enumerations that describe a player death: its cause, the death animation, and where a period of
 * invincibility comes from.
 */
using _WildCity.Enemies;

namespace _WildCity
{
    /// <summary>
    /// Values are implicit and follow declaration order, so Other is 0 and inserting a member
    /// shifts every later value.
    /// </summary>
    public enum KillReason
    {
        Other,
        Water,
        Aperoller,
        Camel,
        Car,
        Crab,
        Elephant,
        Ostrich,
        Rino,
        Snake,
        Zebra,

        TurtleTimed,
        Aligator,
        Sewer,

        WaterOutOfMap,
        Banana,

        Gorilla,
        GorillaWater,
        
        TimedSewer,
        Camera
    }

    public enum DeathAnims
    {
        Generic,
        Drowning,
        AligatorBite,
        FallDown
    }

    public enum InvincibilityType
    {
        Respawn,
        Powerup
    }
}
