/*
 * Read-only traits an object reports for collision handling, such as weight and whether it hurts
 * the player.
 */
namespace _WildCity.Enemies
{
    public interface ICollisionDestroyable
    {
        bool HurtPlayer { get; }
        string SpawnerName { get; }
        int Weight { get; }
        bool DestroyOtherSpawnCoin{ get; }
    }
}
