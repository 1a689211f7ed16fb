// Stand-in for ProceduralToolkit RandomE: random picks, shuffles and chances drawn from UnityEngine.Random, so seeds take effect.
using System.Collections.Generic;
using UnityEngine;

namespace ProceduralToolkit
{
    public static class RandomE
    {
        public static T GetRandom<T>(this IList<T> list)
        {
            return list[Random.Range(0, list.Count)];
        }

        // Fisher-Yates, in place.
        public static void Shuffle<T>(this IList<T> list)
        {
            for (int i = list.Count - 1; i > 0; i--)
            {
                int j = Random.Range(0, i + 1);
                T item = list[i];
                list[i] = list[j];
                list[j] = item;
            }
        }

        // True with the given probability (0..1).
        public static bool Chance(float percent)
        {
            return Random.value < percent;
        }
    }
}
