/*
 * Covers the player path with turtles, some of which dive on a timer. It looks for a
 * moving-platform module already used in the section. If one exists, it restricts turtles to path
 * rows in that module's FreeLines; otherwise every path point is used. Each candidate rolls
 * against TimedPercentage to become a timed turtle registered for gameplay and collision, or else
 * a walkable tile with a static turtle graphic.
 */
using System.Collections.Generic;
using System.Linq;
using _WildCity.Enemies.Spawn;
using _WildCity.Map;
using AdvancedInspector;
using MiveRix;
using UnityEngine;
using Random = UnityEngine.Random;

namespace _WildCity.Procedual.Sections.Gameplay
{
	[System.Serializable]
	public class GMTurtlesTimed : GameplayModule<GMTurtlesTimed.ParametersTurtlesTimed>
	{
		[SerializeField]
		private GameObject _turtlePrefab;
		[SerializeField]
		private GameObject _turtleTimedPrefab;

		public override int Priority
		{
			get { return 500; }
		}

		[System.Serializable]
		public class ParametersTurtlesTimed : Parameters
		{
			[RangeValue(0, 20)]
			public RangeFloat SafeTime = new RangeFloat(1f, 5f);
			[RangeValue(0, 20)]
			public RangeFloat DangerousTime = new RangeFloat(1f, 5f);
			public float DiveAnimOffset = -0.2f;
			public float ShakeAnimOffset = -0.5f;
			public float SurfaceAnimOffset = -0.2f;
			[RangeValue(0, 100f)]
			public RangeFloat TimedPercentage = new RangeFloat(50, 50);
		}

		public override void Generate(ISectionPlacement sectionPlacement)
		{
			List<IGameplayModule> usedGameplayModules = sectionPlacement.GetUsedModules();

			GMMovingPlatforms platforms = null;
			for (int i = 0; i < usedGameplayModules.Count; i++)
			{
				IGameplayModule module = usedGameplayModules[i];
				// Only the first GMMovingPlatforms found is kept; later ones are ignored.
				if (platforms == null)
				{
					platforms = module as GMMovingPlatforms;
				}
			}

			// The percentage is drawn once per section, so all turtles in it share the same
			// timed-versus-static odds.
			float percentage = DGetRandom(_easy.TimedPercentage, _hard.TimedPercentage);
			{
				for (int i = 0; i < sectionPlacement.GetFreePlayerPath().Count; i++)
				{
					Point point = sectionPlacement.GetFreePlayerPath()[i];
					// FreeLines is only assigned in GMMovingPlatforms.Generate, so that module
					// must have generated this section first. Otherwise the property is still null
					// here.
					if (platforms == null || platforms.FreeLines.Contains(point.Y))
					{
						// With a percentage of 50, values 0–49 of the 0–99 roll give a timed
						// turtle.
						if (Random.Range(0, 100) < percentage)
						{
							MapElementTimedTurtle mapElementTimedTurtle = new MapElementTimedTurtle(_turtleTimedPrefab, DGetRandom(_easy.SafeTime, _hard.SafeTime), DGetRandom(_easy.DangerousTime, _hard.DangerousTime), DGetValue(_easy.DiveAnimOffset, _hard.DiveAnimOffset), DGetValue(_easy.SurfaceAnimOffset, _hard.SurfaceAnimOffset), DGetValue(_easy.ShakeAnimOffset, _hard.ShakeAnimOffset), sectionPlacement.SectionDirection);
							sectionPlacement.AddGameplayElement(point, mapElementTimedTurtle);
							sectionPlacement.AddCollisionObject(point, mapElementTimedTurtle);
						}
						else
						{
							sectionPlacement.AddGameplayElement(point, new MapElementWalkable());
							sectionPlacement.AddGraphicsElement(point, _turtlePrefab.transform, Direction.D0, false);
						}
					}
				}
			}
		}
	}
}
