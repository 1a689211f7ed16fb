/*
 * Holds grass, water and street meshes on a ScriptableSingleton asset, assigned in the inspector.
 */
using MiveRix;
using UnityEngine;

namespace _WildCity.Procedual
{
    public class DummyGenericGraphics : ScriptableSingleton<DummyGenericGraphics>
    {
        [SerializeField]
        public Mesh GrassMesh;
        [SerializeField]
        public Mesh WaterMesh;
        [SerializeField]
        public Mesh StreetMesh;
    }
}
