/*
 * Makes a weighted random choice of an enemy prefab from an array set in the inspector. It does
 * two passes with the same filter: the first sums the weights of the eligible entries, and the
 * second draws a number between 0 and that sum and walks a running sum until it reaches the
 * number. An entry marked NoDoubleSpawn is skipped when it matches the last item, but only if the
 * array has more than one entry.
 */
using AdvancedInspector;
using System;
using MiveRix;
using UnityEngine;
using PathologicalGames;

namespace _WildCity.Enemies.Spawn
{
    public class SpawnGroup : ScriptableObject
    {
        [SerializeField]
        private SpawnProbabilityHolder[] _possibleEnemies;

        public GameObject GetRandomItem(GameObject lastItem)
        {
            float probabilitySum = 0;

            for (int i = 0; i < _possibleEnemies.Length; i++)
            {
                SpawnProbabilityHolder spawnProbability = _possibleEnemies[i];
                // Both loops use the same filter so that the sum and the walk cover the same
                // entries; changing only one of them would skew the draw.
                if (spawnProbability.NoDoubleSpawn && _possibleEnemies.Length > 1 && spawnProbability.EnemyPrefab != null && spawnProbability.EnemyPrefab.gameObject == lastItem) continue;

                probabilitySum += spawnProbability.Probability;
            }

            // For example, with weights 500 and 250 the sum is 750; a draw of 600 is above 500 but
            // within 750, so the second entry is chosen.
            float randomNumber = UnityEngine.Random.Range(0, probabilitySum);



            float runningSum = 0;
            for (int i = 0; i < _possibleEnemies.Length; i++)
            {
                SpawnProbabilityHolder spawnProbability = _possibleEnemies[i];
                if (spawnProbability.NoDoubleSpawn && _possibleEnemies.Length > 1 && spawnProbability.EnemyPrefab != null && spawnProbability.EnemyPrefab.gameObject == lastItem) continue;

                runningSum += spawnProbability.Probability;
                if (randomNumber <= runningSum)
                {
                    // An entry with no prefab still counts its weight; the walk then moves on and
                    // returns the next entry that has a prefab.
                    if (spawnProbability.EnemyPrefab != null)
                    {
                        return spawnProbability.EnemyPrefab.gameObject;
                    }
                }
            }
            // Reached when the array is empty or no later entry has a prefab.
            return null;
        }
    }
}
