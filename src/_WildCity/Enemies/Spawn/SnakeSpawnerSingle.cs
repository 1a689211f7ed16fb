/*
 * A patrolling spawner specialised to snake parameters; its constructor only passes the parameters
 * to the base.
 */
namespace _WildCity.Enemies.Spawn
{
    using AdvancedInspector;
    using MiveRix;
    using UnityEngine;

    public class SnakeSpawnerSingle : PatrolingEnemySpawner<Snake.SnakeParameters>
    {
        public SnakeSpawnerSingle(Snake.SnakeParameters parameters) : base(parameters)
        {
        }
    }
}
