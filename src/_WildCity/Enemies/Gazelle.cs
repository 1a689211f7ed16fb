/*
 * An enemy that adds nothing to MovingEnemyBase.
 */
namespace _WildCity.Enemies
{
    public class Gazelle : MovingEnemyBase
    {
    }
}
