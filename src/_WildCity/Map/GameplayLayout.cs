using System;
using System.Collections.Generic;

namespace _WildCity.Map
{
    /// <summary>
    /// The gameplay elements of the level by world tile. A tile holds one element; elements added
    /// later are stacked on top of it. Also keeps the elements' distance functions, which fire when
    /// a camera edge reaches their row.
    /// </summary>
    public class GameplayLayout
    {
        private readonly Dictionary<Point, MapElement> _elements = new Dictionary<Point, MapElement>();

        private readonly List<DistanceFunctionHolder>[] _distanceFunctions =
        {
            new List<DistanceFunctionHolder>(),
            new List<DistanceFunctionHolder>()
        };

        private readonly bool[] _distanceFunctionsSorted = {true, true};

        /// <summary>
        /// The bottom element of the tile, or null for an empty tile.
        /// </summary>
        public MapElement GetElementAt(Point worldPosition)
        {
            MapElement element;
            _elements.TryGetValue(worldPosition, out element);
            return element;
        }

        public void AddElement(MapElement element, Point worldPosition, int logicalPosition,
            bool addStartDistanceFunction = true, bool addStopDistanceFunction = true)
        {
            MapElement bottom = GetElementAt(worldPosition);
            if (bottom == null)
            {
                _elements.Add(worldPosition, element);
            }
            else
            {
                bottom.TopMost.PutOnTop(element);
            }

            element.SetPositions(worldPosition, logicalPosition);

            element.AddDistanceFunctionCalls(AddDistanceFunction, addStartDistanceFunction, addStopDistanceFunction);
        }

        /// <summary>
        /// Takes the element out of the tile's stack; what stood on it moves down.
        /// </summary>
        public void RemoveElement(MapElement element, Point worldPosition)
        {
            MapElement bottom = GetElementAt(worldPosition);
            if (bottom == null)
            {
                return;
            }

            if (bottom == element)
            {
                if (element.OnTopOfMe == null)
                {
                    _elements.Remove(worldPosition);
                }
                else
                {
                    _elements[worldPosition] = element.OnTopOfMe;
                }
            }
            else
            {
                MapElement below = bottom;
                while (below.OnTopOfMe != null && below.OnTopOfMe != element)
                {
                    below = below.OnTopOfMe;
                }

                if (below.OnTopOfMe == element)
                {
                    below.OnTopOfMe = element.OnTopOfMe;
                }
            }

            element.OnTopOfMe = null;
        }

        /// <summary>
        /// Runs, in row order, every function of the edge whose row the edge has reached, once.
        /// </summary>
        public void CallDistanceFunctions(Edge edge, int logicalPosition)
        {
            List<DistanceFunctionHolder> holders = _distanceFunctions[(int) edge];
            if (!_distanceFunctionsSorted[(int) edge])
            {
                holders.Sort();
                _distanceFunctionsSorted[(int) edge] = true;
            }

            int due = 0;
            while (due < holders.Count && holders[due].Distance <= logicalPosition)
            {
                due++;
            }

            List<DistanceFunctionHolder> dueHolders = holders.GetRange(0, due);
            holders.RemoveRange(0, due);
            for (int i = 0; i < dueHolders.Count; i++)
            {
                dueHolders[i].Function();
            }
        }

        private void AddDistanceFunction(int logicalPosition, Action function, Edge edge)
        {
            _distanceFunctions[(int) edge].Add(new DistanceFunctionHolder(logicalPosition, function));
            _distanceFunctionsSorted[(int) edge] = false;
        }
    }
}
