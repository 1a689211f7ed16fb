/*
 * Abstract base for modules that send enemies along the section's length from its top or bottom
 * edge. Generate picks a random subset of X positions, which are street only or street plus
 * sidewalk as the subclass decides. It rolls a speed for every lane, then adds one single-enemy
 * spawner per lane just beyond the chosen end. When every possible lane is filled, one lane gets a
 * fixed interval and no delay, and the next lane copies that interval and speed with half the
 * interval as delay. Subclasses also decide whether spawning waits for a curve, and AddSpawn adds
 * per-spawn extras.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using MiveRix;

using _WildCity.Enemies.Spawn;
using _WildCity.Map;
using ProceduralToolkit;

namespace _WildCity.Procedual.GameplayModules
{
    [Serializable]
    public abstract class GMVerticalEnemies : Sections.Gameplay.GameplayModule<GMVerticalEnemies.ParametersVerticalEnemies>
    {
        [Serializable]
        public class ParametersVerticalEnemies : Sections.Gameplay.Parameters
        {
			[AdvancedInspector.RangeValue(0f,20f)]
            public AdvancedInspector.RangeFloat SpawnTime = new AdvancedInspector.RangeFloat(2,5);
			[AdvancedInspector.RangeValue(0f,20f)]
			public AdvancedInspector.RangeFloat InitialSpawnDelay = new AdvancedInspector.RangeFloat(0,0);
			[AdvancedInspector.RangeValue(0f,50f)]
			public AdvancedInspector.RangeFloat SpeedMultiplier = new AdvancedInspector.RangeFloat(2, 10);
        }

        [SerializeField]
        private MovingSpawnGroup _spawnGroup;

        protected enum SpawnFromVertical
        {
            Top,
            Bottom
        }
        [SerializeField]
        private SpawnFromVertical _spawnFrom;

        [SerializeField]
        protected bool _spawnOnlyOnce;

        [SerializeField]
        private int _spawnOffset;

        [SerializeField]
        protected int _spawnDistanceFromStreet = 10;
        [SerializeField]
        private int _afterCurveSpawnDistance = 6;
        /// <summary>
        /// Chooses between all X positions and street-only positions in GetPossibleXPositions.
        /// </summary>
        protected abstract bool SpawnAlsoOnSidewalk { get;}
		/// <summary>
		/// When true, spawners are started by the curve's OnBecomesActive event and get a fixed
		/// prespawn distance.
		/// </summary>
		protected abstract bool IsAfterCurve {get;}
        public override int Priority { get { return 10; } }

        public override void Generate(ISectionPlacement sectionPlacement)
        {
            List<int> allPossiblePositions = GetPossibleXPositions(sectionPlacement);
			// The count is capped at the number of positions, so GetRandomAmount is never asked
			// for more lanes than exist.
			List<int> lanes = allPossiblePositions.GetRandomAmount(Mathf.Min( allPossiblePositions.Count, DGetRandom(_easy.Amount, _hard.Amount)));
			// The value -100 means that neither it nor it plus one can equal a loop index, so with
			// no pre-spawned lane both special branches are skipped.
			int preSpawnedIndex = -100;

			if(lanes.Count == allPossiblePositions.Count)
			{
				// The integer Random.Range excludes its maximum, so this picks from 0 to Count-2.
				// That keeps index+1 a real lane whenever there are at least two lanes.
				preSpawnedIndex = UnityEngine.Random.Range(0, lanes.Count-1);
			}
			float lastSpawnTime = 0;
			float lastSpeed = 0;


			// All speeds are rolled before any spawner is built, so maxSpeed covers every lane
			// when the after-curve prespawn distance is set.
			float[] speed = new float[lanes.Count];
			float maxSpeed = 0;
			for (int i = 0; i < lanes.Count; i++)
			{
				speed[i] = DGetRandom(_easy.SpeedMultiplier, _hard.SpeedMultiplier);
				maxSpeed = Mathf.Max(speed[i], maxSpeed);
			}

            for (int i = 0; i < lanes.Count; i++)
            {
                int randomVal = lanes[i];
                Point spawnPoint = new Point();

                float rot = 0;
                switch (_spawnFrom)
                {
                    case SpawnFromVertical.Top:
                        // The spawn row is beyond the section end by _spawnDistanceFromStreet. For
                        // example, a length of 30 and a distance of 10 give y 40 facing 270 from
                        // the top, or y -10 facing 90 from the bottom.
                        spawnPoint = new Point(randomVal, sectionPlacement.Length + _spawnDistanceFromStreet);
                        rot = 270;
                        break;
                    case SpawnFromVertical.Bottom:
                        spawnPoint = new Point(randomVal, -_spawnDistanceFromStreet);
                        rot = 90;
                        break;
                }
				rot = sectionPlacement.ConvertRelativeToAbsoluteDirection(rot);

                EnemySpawnerSingle spawnerSingle = new EnemySpawnerSingle();
                spawnerSingle.Group = _spawnGroup;
				AdvancedInspector.RangeFloat time = DGetRange(_easy.SpawnTime, _hard.SpawnTime);
				float delay = DGetRandom(_easy.InitialSpawnDelay, _hard.InitialSpawnDelay);
				float speedVal = speed[i];
				// The pre-spawned lane collapses its interval range to one value and starts
				// without delay, recording that value and its speed for the next lane.
				if(preSpawnedIndex == i)
				{
					float val = DGetValue(time.min, time.max);
					time = new AdvancedInspector.RangeFloat(val, val);
					lastSpawnTime = val;
					delay = 0;
					lastSpeed = speedVal;
				}
				else if(preSpawnedIndex+1 == i)
				{
					time = new AdvancedInspector.RangeFloat(lastSpawnTime, lastSpawnTime);
					speedVal = lastSpeed;
					delay = lastSpawnTime/2;
				}

                // The lower bound of the spawn-distance range is -_spawnDistanceFromStreet -
                // Length + _spawnOffset. For example, 10, 30 and 0 give -40.
                spawnerSingle.Init(rot, sectionPlacement.SectionDirection, time, 50, delay,
                    _spawnOnlyOnce, speedVal, new AdvancedInspector.RangeInt(-_spawnDistanceFromStreet - sectionPlacement.Length+_spawnOffset, 2), enableAtStart: true);
				// After a curve, the spawner is added with its first flag false instead of true.
				// The curve at the section start then triggers StartSpawningFromCurve, and the
				// prespawn distance is Length - _afterCurveSpawnDistance using the fastest lane's
				// speed.
				if(IsAfterCurve)
				{
					Curve curve = CurveMap.Instance.GetCurveForLogicalPosition(sectionPlacement.SectionStartPosition, true);
					curve.OnBecomesActive += spawnerSingle.StartSpawningFromCurve;
					sectionPlacement.AddGameplayElement(spawnPoint, spawnerSingle, false, true);
					AdvancedInspector.RangeFloat distRange = DGetRangeForDifficulty(_easy.SpeedMultiplier, _hard.SpeedMultiplier);
					spawnerSingle.SetFixedPrespawnDistance(sectionPlacement.Length - _afterCurveSpawnDistance, maxSpeed,_spawnDistanceFromStreet);
				}
				else
				{
            		sectionPlacement.AddGameplayElement(spawnPoint, spawnerSingle, true, true);
				}

                AddSpawn(spawnPoint, _spawnFrom, sectionPlacement);
            }
        }
		/// <summary>
		/// Virtual, so a subclass can supply its own candidate positions instead of the sidewalk
		/// switch.
		/// </summary>
		protected virtual List<int> GetPossibleXPositions(ISectionPlacement sectionPlacement)
		{
			List<int> allPossiblePositions;
            if (SpawnAlsoOnSidewalk)
            {
                allPossiblePositions = sectionPlacement.GetAllXPositions();
            }
            else
            {
                allPossiblePositions = sectionPlacement.GetStreetXPositions();
            }
			return allPossiblePositions; 
		}

		protected abstract void AddSpawn(Point point, SpawnFromVertical spawnFrom, ISectionPlacement sectionPlacement);
    }
}
