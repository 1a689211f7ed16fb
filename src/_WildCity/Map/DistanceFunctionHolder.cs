using System;
using UnityEngine;

namespace _WildCity.Map
{
    /// <summary>
    /// used for "OnPlayerPass" system for maps. Allows execution of functions when player passes/walks into predefined map Cells, 
    /// which can trigger other parts of the game/level.
    /// </summary>
	public class DistanceFunctionHolder : IComparable<DistanceFunctionHolder>
	{
		public int Distance;
		public Action Function;
	    private int _orderInt;

		public DistanceFunctionHolder ( int distance, Action function )
		{
			Distance = distance;
			Function = function;
		    // A random tiebreaker fixed per instance, so entries on the same row keep one random
		    // order across sorts.
		    _orderInt = UnityEngine.Random.Range(0, int.MaxValue);
		}

		public override string ToString()
		{
			return string.Format( "Distance: {0}, Target: {1}", Distance, Function.Target );
		}

        /// <summary>
        /// used for comparing elements in casses where multiplle objects have to trigger at same map row, but in random order
        /// </summary>
	    public int CompareTo(DistanceFunctionHolder other)
	    {
            var comp = Distance.CompareTo(other.Distance);
            // Sorts by distance first; the random value only orders equal distances, e.g. two
            // holders at row 12.
            return comp == 0 ? _orderInt.CompareTo(other._orderInt) : comp;
	    }
	}
}
