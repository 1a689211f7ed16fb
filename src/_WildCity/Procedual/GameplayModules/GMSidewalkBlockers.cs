/*
 * Supplies blocker positions restricted to sidewalks. It builds every sidewalk column × row pair
 * as candidates, hands the full list back through the out parameter, and returns a random subset
 * of the requested amount.
 */
using System.Collections.Generic;
using _WildCity.Map;
using _WildCity.Procedual.Sections.Gameplay;
using MiveRix;

namespace _WildCity.Procedual.GameplayModules
{
	[System.Serializable]
	public class GMSidewalkBlockers : GMBlockers
	{
		protected override List<Point> GetBlockerPoints(ISectionPlacement sectionPlacement, int amount, out List<Point> allPossiblePoints)
		{
			List<int> sidewalkXPositions = sectionPlacement.GetSidewalkXPositions();

			allPossiblePoints = new List<Point>();
			for (int i = 0; i < sectionPlacement.Length; i++)
			{
				for (int x = 0; x < sidewalkXPositions.Count; x++)
				{
					allPossiblePoints.Add(new Point(sidewalkXPositions[x], i));
				}
			}

			// With 2 sidewalk columns and a 10-row section, the candidate list holds 20 points
			// before sampling.
			return UnityUtils.GetRandomAmount(allPossiblePoints, amount);
		}
	}
}
