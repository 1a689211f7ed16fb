using System.Collections.Generic;
using _WildCity.Procedual;
using UnityEngine;

namespace _WildCity.Map
{
    /// <summary>
    /// The level's graphics: meshes are kept as placements to draw, prefabs are instantiated at
    /// once. Positions are world tiles; offset, rotation (degrees about y) and scale apply on top.
    /// </summary>
    public class GenericGraphicsLayout
    {
        public class MeshPlacement
        {
            public Mesh Mesh;
            public Curve Curve;
            public Point Size;
            public Vector3 Position;
            public Quaternion Rotation;
            public Vector3 Scale;
            public bool CastShadow;
        }

        public readonly List<MeshPlacement> Meshes = new List<MeshPlacement>();

        public void AddMesh(Point position, Curve curve, Mesh mesh, Point size, Vector3 scale, Vector3 offset,
            int angle, bool castShadow = true)
        {
            Meshes.Add(new MeshPlacement
            {
                Mesh = mesh,
                Curve = curve,
                Size = size,
                Position = position.AsVector3 + offset,
                Rotation = Quaternion.Euler(0f, angle, 0f),
                Scale = scale,
                CastShadow = castShadow
            });
        }

        public void AddPrefab(Point position, Curve curve, Transform prefab, Point size, Vector3 scale,
            Vector3 offset, int angle, bool castShadow)
        {
            Transform instance = Object.Instantiate(prefab, position.AsVector3 + offset, Quaternion.Euler(0f, angle, 0f));
            instance.localScale = scale;
        }
    }
}
