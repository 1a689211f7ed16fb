/*
 * Declares an empty abstract tile base and a subtype that holds one read-only mesh.
 */
using UnityEngine;

namespace _WildCity.Procedual
{
    public abstract class GraphicsTile
    {
    }

    public class MeshTile : GraphicsTile
    {
        public readonly Mesh Mesh;

        public MeshTile(Mesh mesh)
        {
            Mesh = mesh;
        }
    }
}
