/*
 * One weighted option in a SpawnGroup: a prefab, a weight from 0 to 1000 that defaults to 500, and
 * a flag that excludes the entry right after it was chosen. ToString gives, for example, "Name -
 * 500 - No Double Spawn", with "EMPTY" in place of the name when no prefab is set.
 */
using UnityEngine;
using AdvancedInspector;
using System;

namespace _WildCity.Enemies.Spawn
{
    [Serializable]
    public class SpawnProbabilityHolder
    {
        public MonoBehaviour EnemyPrefab;
        [RangeValue(0, 1000)]
        public float Probability = 500;

        [Tooltip("This prevents the same Enemy spawning two times right behind each other")]
        public bool NoDoubleSpawn;

        public override string ToString()
        {
            return string.Format("{0} - {1}{2}",
                EnemyPrefab == null ? "EMPTY" : EnemyPrefab.name, Probability,
                NoDoubleSpawn ? " - No Double Spawn" : string.Empty);
        }
    }
}
