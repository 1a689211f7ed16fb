using System.Collections.Generic;
using _WildCity.Map;

namespace _WildCity.Procedual
{
    /// <summary>
    /// A part of a section that places obstacles or enemies. A section initialises each of its
    /// modules with its street tiles, then lets them generate in order of Priority, lowest first.
    /// </summary>
    public interface IGameplayModule
    {
        int Priority { get; }
        void Init(List<Point> streetTiles, int distanceToLastCurve, int streetwidth);
        void Generate(ISectionPlacement sectionPlacement);
    }
}
