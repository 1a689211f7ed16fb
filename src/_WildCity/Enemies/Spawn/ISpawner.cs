/*
 * Spawner contract with a start method, an event raised before spawning, and an event carrying the
 * spawned enemy.
 */
using System;

namespace _WildCity.Enemies.Spawn
{
    public interface ISpawner
    {
        event Action PreSpawn;
        event Action<MovingEnemyBase> Spawned;
        void StartSpawningFromCurve();
    }
}
