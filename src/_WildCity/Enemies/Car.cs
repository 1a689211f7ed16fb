/*
 * When CenterReached reports a tile carrying the car stop zone modifier, the car is told to stop
 * on its next tile and its footprint is written into the map one fixed step later.
 */
using UnityEngine;

using MiveRix;
using _WildCity.Map;
using _WildCity.Procedual.GraphicsSections;


namespace _WildCity.Enemies
{
	public class Car : MovingEnemyBase
	{
		public void EnterStopZone()
		{
			StopOnNextTile();
			foreach (var collisionPlaceHelper in GetComponentsInChildren<CollisionPlaceHelper>())
			{
				if (collisionPlaceHelper.PlaceType == CollisionPlaceHelper.CollisionPlaceType.Placeholder)
					MapManager.Instance.AddModifier(MapElementModifier.CarStopZone, collisionPlaceHelper.CurrentPosition);
				else
					MapManager.Instance.AddElement(
						new MapElementBlocker(BiomeType.City, false, false),
						collisionPlaceHelper.CurrentPosition);
			}
		}

		protected override void CenterReached(Point point)
		{
			if (MapManager.Instance.ContainsModifier(MapElementModifier.CarStopZone, point) == true)
			{
				MiveRix.MonoBehaviourExtensions.DelayExecNextFixedUpdate(this, EnterStopZone);
			}
		}


	}
}
