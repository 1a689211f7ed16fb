/*
 * Puts sewers on the player's path, either permanently closed or cycling between safe and
 * dangerous. The candidates are path tiles minus both border columns, and the count comes from the
 * serialized _amount range. Each walkable pick rolls against AlwaysClosedPercentage. A closed
 * sewer is only a graphic. A timed sewer is registered as both a gameplay element and a collision
 * object, so its timing drives whether the tile is deadly. Every placed tile is marked as
 * non-street.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using _WildCity.Map;
using AdvancedInspector;
using ProceduralToolkit;
using MiveRix;
using UnityEngine;
using Random = UnityEngine.Random;

namespace _WildCity.Procedual.Sections.Gameplay
{
	[Serializable]
	public class GMSewersTimed : GameplayModule<GMSewersTimed.ParametersSewerstimed>
	{
		[SerializeField]
		private GameObject _sewerPrefab;
		[SerializeField]
		private ParticleSystem _exitParticleSystemPrefab;
		[SerializeField]
		private ParticleSystem _enterParticleSystemPrefab;

		[SerializeField]
		[RangeValue(1, 500)]
		private RangeInt _amount = new RangeInt(5, 10);

		public override int Priority { get { return 500; } }

		[Serializable]
		public class ParametersSewerstimed : Parameters
		{
			[RangeValue(0, 100f)]
			public float AlwaysClosedPercentage;
			[RangeValue(0, 20)]
			public RangeFloat SafeTime = new RangeFloat(1f, 5f);
			[RangeValue(0, 20)]
			public RangeFloat DangerousTime = new RangeFloat(1f, 5f);
			public float ShakeTime = 1f;
			[RangeValue(0, 20)]
			public RangeFloat ShakeStrength = new RangeFloat(1f, 2f);
		}

		public override void Generate(ISectionPlacement sectionPlacement)
		{
			int amount = UnityUtils.RandomBetween(_amount, true);

			List<Point> freePlayerPath = sectionPlacement.GetFreePlayerPath();
			// Except removes border tiles and also drops duplicate points from the path.
			freePlayerPath = freePlayerPath.Except( _streetLayout.LeftBorderTiles).Except( _streetLayout.RightBorderTiles).ToList();
			// The count comes from the module's own _amount field, not from the parameter set's
			// Amount.
			List<Point> allPoints = UnityUtils.GetRandomAmount(freePlayerPath, amount);
			for (int i = 0; i < allPoints.Count; i++)
			{
				Point point = allPoints[i];
				if (sectionPlacement.IsWalkable(point))
				{
					float _alwaysClosed = DGetValue(_easy.AlwaysClosedPercentage, _hard.AlwaysClosedPercentage);
					// Random.Range with integers returns 0 to 99, so a percentage of 30 closes the
					// sewer on 30 of the 100 outcomes.
					if (Random.Range(0, 100) < _alwaysClosed)
					{
						sectionPlacement.AddGraphicsElement(point, _sewerPrefab.transform, Direction.D0, false);
					}
					else
					{
						// Safe and dangerous durations are drawn separately per sewer, so
						// neighbouring sewers fall out of sync.
						MapElementTimedSewer mapElementTimedSewer = new MapElementTimedSewer(_sewerPrefab, DGetRandom(_easy.SafeTime, _hard.SafeTime), DGetRandom(_easy.DangerousTime, _hard.DangerousTime), DGetValue(_easy.ShakeTime, _hard.ShakeTime), _exitParticleSystemPrefab, _enterParticleSystemPrefab);
						sectionPlacement.AddGameplayElement(point, mapElementTimedSewer);
						sectionPlacement.AddCollisionObject(point, mapElementTimedSewer);
					}
					sectionPlacement.MarkNonStreetPoint(point);
				}
			}
		}
	}
}
