/*
 * Abstract base for modules that spawn enemies from the sides of the street and send them across.
 * Generate first collects up to Amount candidate points, each a random border tile pushed
 * _spawnDistanceFromStreet outward on a random or fixed side. A second pass takes the side and
 * facing from the sign of X and skips rows that are already used or not free. For each remaining
 * row it adds a single or convoy spawner and calls the subclass's AddSpawn. Finally every used row
 * is registered with SectionMapGenerator, offset by the section start.
 */
using UnityEngine;
using System.Collections.Generic;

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
    /// Generates horizontal enemies. The enemies will spawn from the sides of the street and move onwards.
    /// </summary>
    [Serializable]
    public abstract class GMHorizontalEnemies : GameplayModule<GMHorizontalEnemies.ParametersHorizontalEnemies>
    {
		
		[Serializable]
        public class ParametersHorizontalEnemies : ParametersBase
        {
            /// <summary>
            /// Only _easy.UseConvoySpawner is read when choosing the spawner kind.
            /// </summary>
            [AdvancedInspector.Help(AdvancedInspector.HelpType.Warning, AdvancedInspector.HelpPosition.Left, "This MUST be the same in easy and Hard!!!")]
			public bool UseConvoySpawner;

			[RangeValue(0,50)]
            public RangeInt Amount = new RangeInt(1, 5);

			/// <summary>
			/// Each Inspect attribute names IsConvoy, the private method below, as the condition
			/// for showing the field in the inspector.
			/// </summary>
			[Inspect("IsConvoy", false), RangeValue(0f,20f)]
            public RangeFloat SpawnTime = new RangeFloat(2,5);
			
			[Inspect("IsConvoy"),RangeValue(1f,100f)]
			public RangeInt SpawnAmount = new RangeInt(2,5);

			[RangeValue(1f,100f), Inspect("IsConvoy")]
			public RangeFloat PauseTime = new RangeFloat(1,3);

			[Inspect("IsConvoy")]
			public float GapLength = 0.5f;

			[RangeValue(0f,20f)]
            public RangeFloat InitialSpawnDelay = new RangeFloat(0,0);

			[RangeValue(0f,50f)]
			public RangeFloat SpeedMultiplier = new RangeFloat(2, 10);


            public float PreSpawnTriggerTime;

            bool IsConvoy()
            {
                return UseConvoySpawner;
            }

        }


        [SerializeField]
        protected MovingSpawnGroup _spawnGroup;

        [SerializeField]
        protected bool _forcePlaceAll;
        protected enum SpawnFrom
        {
            Both,
            Left,
            Right
        }
        protected bool _checkLineIsFree = true;

        [SerializeField]
        protected SpawnFrom _spawnFrom;
        [SerializeField]
        protected bool _spawnOnlyOnce;

        [SerializeField, RangeValue(-100, 100)]
        protected RangeInt _spawnDistance = new RangeInt(-10, 1);

        protected int _spawnDistanceFromStreet = 10;
        /// <summary>
        /// Replaced with a new list at the start of each Generate.
        /// </summary>
        protected List<Point> _spawnPoints;

        public override int Priority { get { return 10; } }
        public override int MinDistanceLastCurve { get { return 10; } }

        public override void Generate(ISectionPlacement sectionPlacement)
        {
            int lanes = DGetRandom(_easy.Amount, _hard.Amount);
            List<int> placedLanes = new List<int>();

            List<Point> leftSpawns = new List<Point>(_streetLayout.LeftBorderTiles);
            List<Point> rightSpawns = new List<Point>(_streetLayout.RightBorderTiles);

            _spawnPoints = new List<Point>();
            for (int i = 0; i < lanes; i++)
            {
                // This stops only if the left list is empty. No row is removed from either list
                // until the second pass.
                if (leftSpawns.Count == 0)
                {
                    break;
                }

                Point p = new Point();
                // For example, with an offset of 10 a left tile at x -3 becomes -13 and a right
                // tile at x 3 becomes 13.
                Point left = leftSpawns.GetRandom() - new Point(_spawnDistanceFromStreet, 0);
                Point right = rightSpawns.GetRandom() + new Point(_spawnDistanceFromStreet, 0);
                SpawnFrom spawnFrom = _spawnFrom;

                if (spawnFrom == SpawnFrom.Both)
                {
                    spawnFrom = RandomE.Chance(0.5f) ? SpawnFrom.Right : SpawnFrom.Left;
                }

                switch (spawnFrom)
                {
                    case SpawnFrom.Left:
                        p = left;
                        break;
                    case SpawnFrom.Right:
                        p = right;
                        break;
                }

                _spawnPoints.Add(p);
                
            }


            for (int i = 0; i < _spawnPoints.Count; i++)
            {
                Point spawnPoint = _spawnPoints[i];

                // A point with X greater than 0 counts as Right and faces 0. Any other X,
                // including 0, counts as Left and faces 180.
                SpawnFrom spawnFrom = (spawnPoint.X > 0 ? SpawnFrom.Right : SpawnFrom.Left);
                float rot = spawnFrom==SpawnFrom.Right ?  0: 180;
				rot = sectionPlacement.ConvertRelativeToAbsoluteDirection(rot);

                // Random picks can repeat a row, so only the first candidate in each row gets a
                // spawner.
                if (placedLanes.Contains(spawnPoint.Y))
                {
                    continue;
                }

                if (_checkLineIsFree && !LineIsFree(spawnPoint, sectionPlacement))
                {
                    continue;
                }

                //register lane
                placedLanes.Add(spawnPoint.Y);

                if (_forcePlaceAll)
                {
                    // Removes the row from both border lists.
                    leftSpawns.RemoveAll((Point p) => p.Y == spawnPoint.Y);
                    rightSpawns.RemoveAll((Point p) => p.Y == spawnPoint.Y);
                }
                //Spawner
				if(!_easy.UseConvoySpawner)
				{
                	EnemySpawnerSingle spawnerSingle = new EnemySpawnerSingle();
                    spawnerSingle.Group = _spawnGroup;
				    float speed = DGetRandom(_easy.SpeedMultiplier, _hard.SpeedMultiplier);
                    spawnerSingle.Init(rot, sectionPlacement.SectionDirection,
                        DGetRange(_easy.SpawnTime, _hard.SpawnTime), _streetLayout.StreetWidth+_spawnDistanceFromStreet*2, DGetRandom(_easy.InitialSpawnDelay, _hard.InitialSpawnDelay), _spawnOnlyOnce, speed, _spawnDistance,
                        false, DGetValue(_easy.PreSpawnTriggerTime,_hard.PreSpawnTriggerTime));

                    sectionPlacement.AddGameplayElement(spawnPoint, spawnerSingle, true, true);

                    AddSpawn(spawnPoint, spawnFrom, sectionPlacement, spawnerSingle);
				}
				else
				{
                    // Same inputs as the single spawner, except that a convoy takes an amount
                    // range, a pause range and a gap length instead of an interval range.
                    EnemySpawnerConvoy spawnerSingle = new EnemySpawnerConvoy();
                    spawnerSingle.Group = _spawnGroup;
                    spawnerSingle.Init(rot, sectionPlacement.SectionDirection,
						DGetRange(_easy.SpawnAmount, _hard.SpawnAmount),
						_spawnDistanceFromStreet*2 + _streetLayout.StreetWidth,
						DGetRange(_easy.PauseTime,_hard.PauseTime), 
						DGetValue(_easy.GapLength,_hard.GapLength),
						DGetRandom(_easy.InitialSpawnDelay, _hard.InitialSpawnDelay), 
						_spawnOnlyOnce,
						DGetRandom (_easy.SpeedMultiplier, _hard.SpeedMultiplier),
						 _spawnDistance,
						  false,
						   DGetValue(_easy.PreSpawnTriggerTime,_hard.PreSpawnTriggerTime));

                    sectionPlacement.AddGameplayElement(spawnPoint, spawnerSingle, true, true);

                    AddSpawn(spawnPoint, spawnFrom, sectionPlacement, spawnerSingle);
				}

            }

            for (int i = 0; i < placedLanes.Count; i++)
            {
                int lane = placedLanes[i];
                // Rows are local to the section. For example, row 3 in a section starting at 120
                // is registered as 123.
                SectionMapGenerator.RegisterHorizontalLane(lane + sectionPlacement.SectionStartPosition);
            }
        }

        /// <summary>
        /// Called once per placed spawner with its point, side and spawner.
        /// </summary>
        protected abstract void AddSpawn(Point point, SpawnFrom spawnFrom, ISectionPlacement sectionPlacement, ISpawner spawner);
    }
}
