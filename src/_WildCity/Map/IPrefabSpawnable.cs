/*
 * Receives a prefab, a collection sound and a section direction to set itself up with.
 */
using _WildCity.Procedual;
using UnityEngine;

namespace _WildCity.Map
{
    public interface IPrefabSpawnable
    {
        void SetPrefab(GameObject prefab, AudioClip collectionSound, SectionDirection direction);
    }
}
