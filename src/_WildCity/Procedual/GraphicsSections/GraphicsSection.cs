/*
 * Describes one serializable section by name, length, width, curve flag, section type and a list
 * of components. GetMeshes gathers the mesh placements of all components into one list.
 */
using System.Collections.Generic;
using _WildCity.Map;
using MiveRix;
using UnityEngine;
using Random = UnityEngine.Random;

namespace _WildCity.Procedual.GraphicsSections
{
    [System.Serializable]
    public class GraphicsSection
    {
        [SerializeField] private string _name;
        [SerializeField] private int _length;
        [SerializeField] private int _width;
        [SerializeField] private bool _isCurve;
        [SerializeField] private GraphicSectionType _sectionType;
        [SerializeField] private List<GraphicsSectionComponent> _components;

        public GraphicsSection()
        {
        }

        public GraphicsSection(string name, int length, int width, bool isCurve, GraphicSectionType sectionType)
        {
            this._name = name;
            this._length = length;
            this._width = width;
            this._isCurve = isCurve;
            this._sectionType = sectionType;
            _components = new List<GraphicsSectionComponent>();
        }

        public bool IsCurve
        {
            get { return _isCurve; }
        }

        public int Length
        {
            get { return _length; }
        }

        public GraphicSectionType SectionType
        {
            get { return _sectionType; }
        }

        public int Width
        {
            get { return _width; }
        }

        public void SetName(string name)
        {
            this._name = name;
        }

        public override string ToString()
        {
            return _name;
        }

        /// <summary>
        /// Components run in list order against one shared grid, so cells that earlier components
        /// mark are no longer free to later random placements. Mirror and isInner are passed to
        /// every component unchanged.
        /// </summary>
        public List<MeshPositionHolder> GetMeshes(bool mirror, bool isInner)
        {
            List<MeshPositionHolder> ret = new List<MeshPositionHolder>();
            // A new map is built on every call, so repeated calls start from an empty grid and
            // never see each other's occupancy.
            OccupationMap occupationMap = new OccupationMap(_length, Width);
            for (int i = 0; i < _components.Count; i++)
            {
                GraphicsSectionComponent graphicsSectionComponent = _components[i];
                ret.AddRange(graphicsSectionComponent.GetMeshPlacements(_length, Width, occupationMap, _sectionType, _isCurve,
                    mirror, isInner));
            }

            return ret;
        }

        /// <summary>
        /// Stores the given list itself, not a copy, so later changes to that list show up in this
        /// section.
        /// </summary>
        internal void SetComponents(List<GraphicsSectionComponent> graphicsSectionComponents)
        {
            _components = graphicsSectionComponents;
        }
    }
}
