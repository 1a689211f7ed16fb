/*
 * Places ape-roller hazards on random rows of a section. Each placed row gets a monkey at both
 * street edges, a patrolling spawner one tile in from the chosen edge, and a trail graphic. When
 * the spawner reports a new roller, the roller is stored with its side and its two monkeys. Its
 * movement events then drive the monkeys' push and receive animations until it is deactivated,
 * which unhooks the events and drops the entry. The side chosen at generation time decides which
 * monkey plays for each event.
 */
using System;
using System.Collections.Generic;
using AdvancedInspector;
using UnityEngine;
using _WildCity.Enemies;
using _WildCity.Enemies.Spawn;
using _WildCity.Map;
using ProceduralToolkit;

namespace _WildCity.Procedual.Sections.Gameplay
{
    [Serializable]
    public class GMAperoller : GameplayModule<GMAperoller.ParametersAperoller>
    {
        [Serializable]
        public class ParametersAperoller : Parameters
        {
            public float SpeedMultiplier = 1;
            public float PauseDuration = 0.5f;
        }

        /// <summary>
        /// Maps each live roller to its side and monkeys; filled by SpawnerOnSpawned and emptied by
        /// AperollerOnDeactivated.
        /// </summary>
        private Dictionary<Aperoller, ApeHolder> _apeHolders = new Dictionary<Aperoller, ApeHolder>();

        protected enum SpawnFrom
        {
            Left,
            Right
        }

        private class ApeHolder
        {
            public SpawnFrom SpawnFrom;
            public MapElementApeRollerApe ApeLeft;
            public MapElementApeRollerApe ApeRight;

            public ApeHolder(SpawnFrom spawnFrom, MapElementApeRollerApe apeLeft, MapElementApeRollerApe apeRight)
            {
                SpawnFrom = spawnFrom;
                ApeLeft = apeLeft;
                ApeRight = apeRight;
            }
        }

        [SerializeField]
        private MovingSpawnGroup _aperollerSpawnGroup;

        [SerializeField]
        private VaryingLengthMesh _trailMesh;
        [SerializeField]
        private Transform _monkeyPrefab;

        public override int Priority
        {
            get
            {
                return 10;
            }
        }



        public override void Generate(ISectionPlacement sectionPlacement)
        {
            int spawnAmount = DGetRandom(_easy.Amount, _hard.Amount);
            // Rows that already hold a roller, so no two rollers share a row. A try whose row is
            // taken or not free places nothing and is not retried, so fewer than spawnAmount
            // rollers may appear.
            List<int> usedLines = new List<int>();

            for (int i = 0; i < spawnAmount; i++)
            {
                // Streets narrower than six tiles are treated as six wide. With width 8, leftPos X
                // is -4 and rightPos X is 3, the spawn point lands on -3 or 2, and spawnerLength
                // is 5.
                int layoutWidth = Mathf.Max(6, _streetLayout.StreetWidth);

                Point spawnPoint = new Point();
                // With width 6, leftPos X is -3 and rightPos X is 2, the two edge lanes where the
                // monkeys stand, on a random row of the section.
                int row = UnityEngine.Random.Range(0, sectionPlacement.Length);
                Point leftPos = new Point(-layoutWidth / 2, row);
                Point rightPos = new Point(layoutWidth / 2 - 1, row);
                SpawnFrom spawnFrom = RandomE.Chance(0.5f) ? SpawnFrom.Right : SpawnFrom.Left;
                float rotation = 0;


                switch (spawnFrom)
                {
                    case SpawnFrom.Left:
                        spawnPoint = leftPos + new Point(1, 0);
                        rotation = 180;
                        break;
                    case SpawnFrom.Right:
                        spawnPoint = rightPos + new Point(-1, 0);
                        rotation = 0;
                        break;
                }

                int spawnerLength = layoutWidth - 3;

                // The relative 180 or 0 is turned into a world direction for this section's
                // orientation before the spawner uses it.
                rotation = sectionPlacement.ConvertRelativeToAbsoluteDirection(rotation);
                if (LineIsFree(spawnPoint, sectionPlacement) && !usedLines.Contains(spawnPoint.Y))
                {
                    usedLines.Add(spawnPoint.Y);

                    float speed = DGetValue(_easy.SpeedMultiplier, _hard.SpeedMultiplier);

                    Aperoller.AperollerParameters parameters = new Aperoller.AperollerParameters(DGetValue(_easy.PauseDuration, _hard.PauseDuration), spawnerLength);

                    MapElementApeRollerApe apeLeft = new MapElementApeRollerApe();
                    apeLeft.SetPrefab(_monkeyPrefab.gameObject, null, SectionDirection.Right);

                    // The left monkey's absolute rotation is 180 plus the section's rotation
                    // offset, and the right one's is the offset alone, matching the 180 and 0 used
                    // for the spawner on each side.
                    apeLeft.SetRotationOffsetAbsolute(180 + sectionPlacement.RotationOffset);
                    sectionPlacement.AddGameplayElement(leftPos, apeLeft, true, true);

                    MapElementApeRollerApe apeRight = new MapElementApeRollerApe();
                    apeRight.SetPrefab(_monkeyPrefab.gameObject, null, SectionDirection.Right);

                    apeRight.SetRotationOffsetAbsolute(0 + sectionPlacement.RotationOffset);
                    sectionPlacement.AddGameplayElement(rightPos, apeRight, true, true);


                    PatrolingEnemySpawner<Aperoller.AperollerParameters> spawner = new PatrolingEnemySpawner<Aperoller.AperollerParameters>(parameters);
                    // The lambda captures this iteration's spawnFrom and monkeys, which are
                    // declared inside the loop, so each spawner reports its own side and pair.
                    spawner.Spawned += o => SpawnerOnSpawned(o, spawnFrom, apeLeft, apeRight);
                    spawner.Group = _aperollerSpawnGroup;
                    // The difficulty-interpolated SpeedMultiplier is passed as the spawnPause
                    // argument.
                    spawner.Init(rotation, sectionPlacement.SectionDirection, new RangeFloat(1f, 2f), int.MaxValue, 1f, initWithTime: true, spawnPause: speed);

                    sectionPlacement.AddGameplayElement(spawnPoint, spawner, true, true);

                    // Both branches draw the same trail: a mesh one tile longer than
                    // spawnerLength, e.g. 4 for a six-wide street, turned D180 when spawning from
                    // the left and D0 from the right.
                    if (sectionPlacement.CurrentCurve.IsRightDirection)
                    {
                        sectionPlacement.AddGraphicsElement(spawnPoint, _trailMesh.GetMesh(spawnerLength + 1), spawnFrom == SpawnFrom.Left ? Direction.D180 : Direction.D0);
                    }
                    else
                    {
                        sectionPlacement.AddGraphicsElement(spawnPoint, _trailMesh.GetMesh(spawnerLength + 1),
                            spawnFrom == SpawnFrom.Left ? Direction.D180 : Direction.D0);
                    }
                }

                // In park biomes the section's first row is also marked as a horizontal lane and
                // gets side ground on both sides once, even when no roller was placed.
                if (i == 0 && sectionPlacement.CurrentCurve.Biome.BiomeType == GraphicsSections.BiomeType.Park)
                {
                    int logicPos = sectionPlacement.SectionStartPosition;
                    SectionMapGenerator.RegisterHorizontalLane(logicPos, false);
                    SpecialVisuals.PlaceSideGropund(logicPos, sectionPlacement.CurrentCurve, 1, true);
                    SpecialVisuals.PlaceSideGropund(logicPos, sectionPlacement.CurrentCurve, 1, false);
                }


            }
        }

        /// <summary>
        /// Called for each roller the spawner creates. Dictionary.Add throws on a key that is
        /// already present, so a roller must be deactivated, which removes it, before it is
        /// reported as spawned again.
        /// </summary>
        private void SpawnerOnSpawned(MovingEnemyBase movingEnemyBase, SpawnFrom spawnFrom, MapElementApeRollerApe apeLeft,
            MapElementApeRollerApe apeRight)
        {
            Aperoller aperoller = (Aperoller) movingEnemyBase;

            _apeHolders.Add(aperoller, new ApeHolder(spawnFrom, apeLeft, apeRight));
            aperoller.PointReached += AperollerOnPointReached;
            aperoller.StartMovement += AperollerOnStartMovement;
            aperoller.Deactivated += AperollerOnDeactivated;
        }

        private void AperollerOnDeactivated(Aperoller aperoller)
        {
            aperoller.PointReached -= AperollerOnPointReached;
            aperoller.StartMovement -= AperollerOnStartMovement;
            aperoller.Deactivated -= AperollerOnDeactivated;
            _apeHolders.Remove(aperoller);
        }

        /// <summary>
        /// The lookup succeeds because this handler is hooked only after the entry is added and
        /// unhooked before it is removed. A Left spawn with fromStart true, or a Right spawn with
        /// fromStart false, makes the left monkey push; the other two cases make the right one
        /// push.
        /// </summary>
        private void AperollerOnStartMovement(Aperoller aperoller, bool fromStart)
        {
            ApeHolder holder = _apeHolders[aperoller];

            bool isLeft = (holder.SpawnFrom == SpawnFrom.Left && fromStart) || (holder.SpawnFrom == SpawnFrom.Right && !fromStart);
            if (isLeft)
            {
                holder.ApeLeft.AnimPush();
            }
            else
            {
                holder.ApeRight.AnimPush();
            }
        }
        /// <summary>
        /// Mirrors AperollerOnStartMovement using the start flag: a Left spawn with start true, or
        /// a Right spawn with start false, plays the left monkey's receive animation; otherwise the
        /// right one plays it.
        /// </summary>
        private void AperollerOnPointReached(Aperoller aperoller, bool start)
        {
            ApeHolder holder = _apeHolders[aperoller];

            bool isLeft = (holder.SpawnFrom == SpawnFrom.Left && start) || (holder.SpawnFrom == SpawnFrom.Right && !start);
            if(isLeft)
            {
                holder.ApeLeft.AnimReceive();
            }
            else
            {
                holder.ApeRight.AnimReceive();
            }
        }
    }

}
