/*
 * Lists the nine powerup kinds with explicit values 0 through 8 and no gaps.
 */
namespace _WildCity.Data
{
    public enum PowerupType
    {
        SlowMotion = 0,
        CoinMagnet = 1,
        RescueRing = 2,
        BirdCall = 3,
        Shield = 4,
        Dash = 5,
        Invincibility = 6,
        PowerShot = 7,
        HordeCall = 8
    }
}
