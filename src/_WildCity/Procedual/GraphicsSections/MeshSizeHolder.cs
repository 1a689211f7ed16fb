using System.Collections.Generic;
using _WildCity.Map;
using MiveRix;
using UnityEngine;

namespace _WildCity.Procedual.GraphicsSections
{
    /// <summary>
    /// Tile footprint of the environment meshes, read from their bounds once per mesh: X along
    /// the mesh's x, Y along its z, at least one tile each.
    /// </summary>
    public class MeshSizeHolder : ScriptableSingleton<MeshSizeHolder>
    {
        private readonly Dictionary<Mesh, Point> _sizes = new Dictionary<Mesh, Point>();

        public Point GetSize(Mesh mesh)
        {
            Point size;
            if (!_sizes.TryGetValue(mesh, out size))
            {
                Vector3 bounds = mesh.bounds.size;
                size = new Point(Mathf.Max(1, Mathf.RoundToInt(bounds.x)), Mathf.Max(1, Mathf.RoundToInt(bounds.z)));
                _sizes.Add(mesh, size);
            }

            return size;
        }
    }
}
