/*
 * Categories a collision object reports, with explicit values 0 to 8; Undefined is 0, the default
 * value.
 */
namespace _WildCity.Map
{
    public enum CollisionObjectType
    {
        Undefined = 0,
        Player = 1,
        MovingEnemy = 2,
        StaticEnemy = 3,
        Trigger = 4,
        Coin = 5,
        Water = 6,
        MovingPlatform = 7,
        Blocker = 8
    }
}
