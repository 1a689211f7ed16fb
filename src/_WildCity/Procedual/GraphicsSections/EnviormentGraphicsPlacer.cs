using System.Collections.Generic;
using _WildCity.Map;
using UnityEngine;
using RangeInt = AdvancedInspector.RangeInt;

namespace _WildCity.Procedual.GraphicsSections
{
    /// <summary>
    /// Places a graphics section beside the street. Sections are built for a right-running street:
    /// x runs along it from the given row, z away from the street on the inner side (the side the
    /// street turns to); mirrored, they go on the outer side. On the other curve direction the
    /// layout is mirrored and turned by -90 degrees, which keeps the same sides.
    /// </summary>
    public static class EnviormentGraphicsPlacer
    {
        private static readonly RangeInt _enviGraphicsRange = new RangeInt(-10, 10);

        /// <summary>
        /// Tiles of environment beside the street: -min on the outer side, max on the inner side.
        /// </summary>
        public static RangeInt EnviGRaphicsRange
        {
            get { return _enviGraphicsRange; }
        }

        public static void PlaceGraphics(GraphicsSection graphicsSection, int logicalPosition, Curve curve, bool isInner,
            GenericGraphicsLayout layout, bool mirror = false)
        {
            int angleOffset = curve.IsRightDirection ? 0 : -90;
            Quaternion rotation = Quaternion.Euler(0f, angleOffset, 0f);
            // The first tile beyond the street edge, in section X: right-running streets have their
            // inner side at -X, the others at +X.
            bool innerAtNegativeX = curve.IsRightDirection;
            bool onNegativeX = mirror ? !innerAtNegativeX : innerAtNegativeX;
            int sideX = onNegativeX ? -curve.Width / 2 - 1 : curve.Width / 2;
            Point origin = Section.GetWorldPosition(curve, logicalPosition, sideX);

            // Mirrored placements come with mirrored positions and scales; their offsets are
            // mirrored here.
            bool mirrorMeshes = mirror != !curve.IsRightDirection;
            List<MeshPositionHolder> meshes = graphicsSection.GetMeshes(mirrorMeshes, isInner);
            for (int i = 0; i < meshes.Count; i++)
            {
                MeshPositionHolder holder = meshes[i];
                Point position = curve.IsRightDirection
                    ? holder.Position
                    : new Point(-holder.Position.Y, holder.Position.X);
                Vector3 offset = mirrorMeshes ? new Vector3(holder.Offset.x, holder.Offset.y, -holder.Offset.z) : holder.Offset;
                layout.AddMesh(origin + position, curve, holder.Mesh, holder.Size, holder.Scale, rotation * offset,
                    (int) holder.Rotation + angleOffset, holder.CastShadow);
            }
        }
    }
}
