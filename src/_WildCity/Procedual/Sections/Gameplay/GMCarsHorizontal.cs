/*
 * Places car spawners on randomly chosen rows of a section, each just outside the street on the
 * left or right and facing across it. Generate samples distinct rows, sorts them, and, when the
 * side is Both, picks sides at random while tracking runs of adjacent rows from the same side. A
 * second car in such a run follows the previous one faster and with longer intervals, and no run
 * grows past two. Each chosen point is appended to SpawnPoints, which GMCarElephant reads, and a
 * roll may add an elephant spawner on the opposite side of the same row.
 */
using UnityEngine;
using System.Collections.Generic;
using MiveRix;

using _WildCity;
using _WildCity.Enemies.Spawn;
using _WildCity.Map;
using _WildCity.Procedual;
using System;
using ProceduralToolkit;
using AdvancedInspector;


namespace _WildCity.Procedual.Sections.Gameplay
{
    /// <summary>
    /// Generates horizontal cars. The cars will spawn from the sides of the street and move onwards.
    /// </summary>
    [Serializable]
    public class GMCarsHorizontal : GameplayModule<GMCarsHorizontal.ParametersCarsHorizontal>
    {
		[Serializable]
        public class ParametersCarsHorizontal : GMHorizontalEnemies.ParametersHorizontalEnemies
        {
			[RangeValue(0f,100f)]
			public float ElephantProbability;
			/// <summary>
			/// Added to the previous car's speed for a second car on an adjacent row from the same
			/// side.
			/// </summary>
			public float SameDirectionLaneSpeedBoost = 1;
			/// <summary>
			/// Multiplies both ends of that second car's spawn interval range.
			/// </summary>
			public float SameDirectionLaneSpawnTimeMultiplicator = 2;

			public float ElephantSpeed = 5;

			[RangeValue(1f,20f)]
			public RangeFloat ElephantSpawnTime = new RangeFloat(5,10);

			[RangeValue(0f,20f)]
			public RangeFloat ElephantInitialSpawnDelay = new RangeFloat(1,3);
		}


        [SerializeField]
        protected MovingSpawnGroup _spawnGroup;

        [SerializeField]
        protected MovingSpawnGroup _spawnGroupElephant;

        protected enum SpawnFrom
        {
            Both,
            Left,
            Right
        }
        protected bool _checkLineIsFree = true;

        [SerializeField]
        protected SpawnFrom _spawnFrom;

        [SerializeField, RangeValue(-100, 100)]
        protected RangeInt _spawnDistance = new RangeInt(-10, 1);

        /// <summary>
        /// Not serialized, so every instance uses 10 as the row offset.
        /// </summary>
        protected int _spawnDistanceFromStreet = 10;
        private List<Point> _spawnPoints = new List<Point>();

        public override int Priority { get { return 10; } }

        /// <summary>
        /// Exposes the live list that Generate appends to, not a copy.
        /// </summary>
        public List<Point> SpawnPoints { get { return _spawnPoints; } }

        public override void Generate(ISectionPlacement sectionPlacement)
        {
            int lanes = DGetRandom(_easy.Amount, _hard.Amount);
            List<int> placedLanes = new List<int>();

            List<int> tilesVertical = new List<int>();
            // The candidate rows are 0 to Length-1. Sorting the sample afterwards makes
            // neighbouring rows adjacent in the list, which the difference-of-one test below
            // relies on.
            for (int i = 0; i < sectionPlacement.Length; i++)
            {
                tilesVertical.Add(i);
            }

            placedLanes = tilesVertical.GetRandomAmount(lanes);
            placedLanes.Sort();
            int leftInRow = 0;
            int rightInRow = 0;
            float lastSpeed = 0;
            for (int i = 0; i < placedLanes.Count; i++)
            {
                Point p = new Point();
                Point left = new Point(-_spawnDistanceFromStreet, placedLanes[i]);
                Point right = new Point(_spawnDistanceFromStreet, placedLanes[i]);
                SpawnFrom spawnFrom = _spawnFrom;
                bool sameLane = false;

                if (spawnFrom == SpawnFrom.Both)
                {
                    spawnFrom = RandomE.Chance(0.5f) ? SpawnFrom.Right : SpawnFrom.Left;
                    // Trace for rows 3, 4, 5: row 3 goes Left and leftInRow becomes 1. If row 4
                    // also rolls Left, it is marked sameLane and leftInRow becomes 2. At row 5 the
                    // leftInRow==2 branch forces Right, so at most two adjacent rows share a side.
                    if(i >= 1 && placedLanes[i]-placedLanes[i-1] == 1)
                    {
                        if (leftInRow == 1 && spawnFrom == SpawnFrom.Left || rightInRow == 1 && spawnFrom == SpawnFrom.Right)
                        {
                            sameLane = true;
                        }
                        else if(leftInRow == 2)
                        {
                            spawnFrom = SpawnFrom.Right;
                        }
                        else if(rightInRow == 2)
                        {
                            spawnFrom = SpawnFrom.Left;
                        }
                    }
                    else
                    {
                        // A gap between rows ends any run, so both counters start over.
                        leftInRow = 0;
                        rightInRow = 0;
                    }
                }
				float rot = 0;
                switch (spawnFrom)
                {
                    case SpawnFrom.Left:
                        p = left;
						rot = 180;
                        // Each placement ends the opposite side's run and extends its own, even
                        // when the side is fixed and sameLane can never be set.
                        rightInRow = 0;
                        leftInRow++;
                        break;
                    case SpawnFrom.Right:
                        p = right;
						rot = 0;
                        leftInRow = 0;
                        rightInRow++;
                        break;
                }
                _spawnPoints.Add(p);

				rot = sectionPlacement.ConvertRelativeToAbsoluteDirection(rot);
				//Spawner
				float speed = DGetRandom(_easy.SpeedMultiplier, _hard.SpeedMultiplier);
                RangeFloat time = DGetRange(_easy.SpawnTime, _hard.SpawnTime);
                if(sameLane)
                {
                    // For example, a last speed of 4 and a boost of 1 give 5, and an interval of 2
                    // to 5 with a multiplicator of 2 becomes 4 to 10.
                    speed = lastSpeed + DGetValue(_easy.SameDirectionLaneSpeedBoost,_hard.SameDirectionLaneSpeedBoost);
                    float multiplicator = DGetValue(_easy.SameDirectionLaneSpawnTimeMultiplicator, _hard.SameDirectionLaneSpawnTimeMultiplicator);
                    time = new RangeFloat(time.min * multiplicator, time.max * multiplicator);
                }

				// Only the easy setting picks the spawner kind, which is why the parameter's help
				// text asks for equal easy and hard values.
				if(!_easy.UseConvoySpawner)
				{
					EnemySpawnerSingle spawnerSingle = new EnemySpawnerSingle();
					spawnerSingle.Group = _spawnGroup;
					spawnerSingle.Init(rot, sectionPlacement.SectionDirection,
						time, _streetLayout.StreetWidth+_spawnDistanceFromStreet*2, DGetRandom(_easy.InitialSpawnDelay, _hard.InitialSpawnDelay), false, speed, _spawnDistance,
						false, DGetValue(_easy.PreSpawnTriggerTime,_hard.PreSpawnTriggerTime));

					sectionPlacement.AddGameplayElement(p, spawnerSingle, true, true);

					AddSpawn(p, spawnFrom, sectionPlacement, spawnerSingle);
				}
				else
				{
					EnemySpawnerConvoy spawnerSingle = new EnemySpawnerConvoy();
					spawnerSingle.Group = _spawnGroup;
					spawnerSingle.Init(rot, sectionPlacement.SectionDirection,
						DGetRange(_easy.SpawnAmount, _hard.SpawnAmount),
						_streetLayout.StreetWidth+_spawnDistanceFromStreet*2,
						DGetRange(_easy.PauseTime,_hard.PauseTime), 
						DGetValue(_easy.GapLength,_hard.GapLength),
						DGetRandom(_easy.InitialSpawnDelay, _hard.InitialSpawnDelay), 
						false,
						speed,
						_spawnDistance,
						false,
						 DGetValue(_easy.PreSpawnTriggerTime,_hard.PreSpawnTriggerTime));

					sectionPlacement.AddGameplayElement(p, spawnerSingle, true, true);

					AddSpawn(p, spawnFrom, sectionPlacement, spawnerSingle);
				}
				// The elephant probability is a percentage compared with an integer roll from 0 to
				// 99. The elephant takes the point on the other side of the row, facing the other
				// way.
				if(DGetValue(_easy.ElephantProbability,_hard.ElephantProbability) > UnityEngine.Random.Range(0,100))
				{
                    switch (spawnFrom)
                    {
                        case SpawnFrom.Right:
                            p = left;
                            rot = 180;
                            
                            break;
                        case SpawnFrom.Left:
                            p = right;
                            rot = 0;
                            
                            break;
                    }
                    rot = sectionPlacement.ConvertRelativeToAbsoluteDirection(rot);

                    float elephantSpeed = DGetValue(_easy.ElephantSpeed,_hard.ElephantSpeed);

                    EnemySpawnerSingle spawnerSingle = new EnemySpawnerSingle();
                    spawnerSingle.Group = _spawnGroupElephant;
                    spawnerSingle.Init(rot, sectionPlacement.SectionDirection,
                        DGetRange(_easy.ElephantSpawnTime, _hard.ElephantSpawnTime), _streetLayout.StreetWidth + _spawnDistanceFromStreet * 2, DGetRandom(_easy.ElephantInitialSpawnDelay, _hard.ElephantInitialSpawnDelay), false, elephantSpeed, _spawnDistance,
                        false, 0);

					// Gives the elephant spawner a fixed prespawn distance with all three
					// arguments 0.
					spawnerSingle.SetFixedPrespawnDistance(0,0,0);
                    sectionPlacement.AddGameplayElement(p, spawnerSingle, true, true);
					

				}
                // The car's speed feeds the next sameLane boost, also when an elephant was placed.
                lastSpeed = speed;
            }
        }

        /// <summary>
        /// Only the point and section placement reach SpawnCrossingStreet, which draws the crossing
        /// visuals at the spawn point.
        /// </summary>
        protected void AddSpawn(Point point, SpawnFrom spawnFrom, ISectionPlacement sectionPlacement,ISpawner spawner)
        {
            SpecialVisuals.SpawnCrossingStreet(point, sectionPlacement, 1);
        }
    }
}
