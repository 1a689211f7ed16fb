/*
 * Draws an editor preview of the attached section from the gizmo callback. It draws a blue outline
 * of the footprint, a white strip in front of it and an extra white bar for inner or outer curves.
 * It then renders the section's meshes directly, either once or as ten copies laid out side by
 * side along x. Each copy is generated with its own random seed, so the variety of random
 * placements can be compared at a glance.
 */
using System;
using System.Collections.Generic;
using _WildCity.Map;
using AdvancedInspector;
using MiveRix;
using UnityEngine;
using Random = UnityEngine.Random;

namespace _WildCity.Procedual.GraphicsSections
{
    public class GraphicsSectionBehaviour : MonoBehaviour
    {
        [DisplayAsParent(false)] public GraphicsSection GraphicsSection;
        [SerializeField] private bool Mirror;
        [SerializeField] private bool _repeatSections = true;

        public void Refresh()
        {
        }

        private void OnDrawGizmos()
        {
            int length = GraphicsSection.Length;
            int width = GraphicsSection.Width;
            bool isCurve = GraphicsSection.IsCurve;
            GraphicSectionType sectionType = GraphicsSection.SectionType;

            // Sets the gap between repeated copies. For example, with length 8 on an outer curve
            // it becomes 18, and each copy then moves 18 + 2 = 20 units, so copy 3 starts at x +
            // 60.
            int outerMarginWidth = length;

            Refresh();
            Gizmos.color = Color.blue;
            Gizmos.DrawWireCube(new Vector3(length * 0.5f - 0.5f, 0, 4.5f) + this.transform.position,
                new Vector3(length, 0, 10));
            Gizmos.color = Color.white;
            Gizmos.DrawCube(new Vector3(length * 0.5f - 0.5f, 0, -1) + this.transform.position,
                new Vector3(length, 0, 1));
            if (isCurve && sectionType == GraphicSectionType.Inner)
            {
                // Only the transform's x is added here, so this bar ignores the object's y and z
                // position, unlike the other shapes.
                Gizmos.DrawCube(new Vector3(length, 0, (width + 1) * 0.5f - 1.5f) + this.transform.position.x * Vector3.right,
                    new Vector3(1, 0, width + 1));
            }

            if (isCurve && sectionType == GraphicSectionType.Outer)
            {
                outerMarginWidth += 10;
                Gizmos.DrawCube(new Vector3(length - 1, 0, -width * 0.5f - 1) + this.transform.position.x * Vector3.right,
                    new Vector3(1, 0, width + 1));
            }

            // Graphics.DrawMeshNow draws with the material pass set here, so this must come before
            // the mesh loop.
            ScriptableSingleton<MaterialSettings>.Instance.GetMaterial(MaterialSettings.MaterialPurpose.Normal).SetPass(0);
            // Copy 0 always uses seed 0 and looks the same on every repaint. Copies 1 to 9 use
            // seeds based on the current second, so they change about once per second as the
            // editor repaints.
            int seed = System.DateTime.Now.Second;
            for (int repeatId = 0; repeatId < (_repeatSections ? 10 : 1); repeatId++)
            {
                if (repeatId > 0)
                {
                    Random.seed = repeatId + seed;
                }
                else
                {
                    Random.seed = 0;
                }

                // Sections are always previewed as the inner side.
                List<MeshPositionHolder> mesheList = GraphicsSection.GetMeshes(Mirror, true);
                OccupationMap occupationMap = new OccupationMap(length, width);

                Gizmos.color = Color.white;

                if (repeatId == 0)
                {
                    for (int i = 0; i < length; i++)
                    {
                        for (int j = 0; j < width; j++)
                        {
                            if (!occupationMap.IsFree(new Point(i, j), Point.One))
                            {
                                Gizmos.DrawWireCube((Vector3) new Point(i, j) + this.transform.position,
                                    new Vector3(1, 0, 1));
                            }
                        }
                    }
                }

                for (int i = 0; i < mesheList.Count; i++)
                {
                    if (mesheList[i].Mesh != null)
                    {
                        // Each copy is moved right by repeatId times the gap, then by the holder's
                        // own offset.
                        Vector3 position = (Vector3) mesheList[i].Position + (outerMarginWidth * repeatId + repeatId * 2) * Vector3.right + mesheList[i].Offset;
                        // The numeric value of the Direction is used directly as the yaw in
                        // degrees.
                        Quaternion rotation = Quaternion.Euler(0, (int) mesheList[i].Rotation, 0);
                        Vector3 scale = mesheList[i].Scale;
                        Graphics.DrawMeshNow(mesheList[i].Mesh, Matrix4x4.TRS(
                            position + this.transform.position, rotation, scale));
                    }
                }
            }
        }
    }

}
