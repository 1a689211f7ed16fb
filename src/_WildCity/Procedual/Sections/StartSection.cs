/*
 * Builds the level's opening section. Its length is interpolated by difficulty, its only gameplay
 * module is a blocker module, and the blockers avoid a player path that is generated once and
 * cached. It also places the biome's start graphics, or plain ground, before the section. It then
 * lays a walkable row just behind the section and, on level 0, adds a tutorial blocker.
 */
using System.Collections.Generic;
using UnityEngine;
using _WildCity.Map;
using _WildCity.Procedual.GraphicsSections;
using _WildCity.Procedual.Sections.Gameplay;

namespace _WildCity.Procedual.Sections
{
    public class StartSection : Section
    {

        [SerializeField]
        private GMBlockers _blockers;
        [AdvancedInspector.RangeValue(2, 20)]
        [SerializeField]
        private int _lengthEasy = 2;
        [SerializeField]
        [AdvancedInspector.RangeValue(2, 20)]
        private int _lengthHard = 2;
        [SerializeField]
        private Point _prefabPosition = new Point(0, 3);

        private bool _playerPathInit = false;
        private bool _isBeforeTutorialSection = false;

        public override int Length
        {
            get
            {
                return Mathf.RoundToInt(DifficultyManager.GetValue(_lengthEasy, _lengthHard));
            }
        }

        public override List<IGameplayModule> GetUsedModules()
        {
            return GameplayModulesToList(
                _blockers
                );
        }

        /// <summary>
        /// Walks row by row from X 0, always adding the current tile. When the path may curve, it
        /// picks a step of -1, 0 or 1, limited at the edges, and takes a nonzero step with the
        /// curviness percentage, adding the side tile on the same row. With width 6, X stays within
        /// -3..2, so from X -3 the step is 0 or 1. The do-while adds row 0 even if Length is zero
        /// or less.
        /// </summary>
        public override List<Point> GetFreePlayerPath()
        {

            if (!_playerPathInit)
            {
                _playerPathInit = true;

                _freePlayerPath = new List<Point>();

                int halfWidth = StreetWidth / 2;

                int j = 0;

                Point lastPath = new Point(0, j);

                do
                {

                    _freePlayerPath.Add(new Point(lastPath.X, j));

                    if (!StraightPlayerPath)
                    {
                        int dif = Random.Range(lastPath.X == -halfWidth ? 0 : -1,lastPath.X == halfWidth - 1? 1 : 2);
                        if (dif != 0)
                        {

                            if (Random.Range(0, 100) < DifficultyManager.PlayerPathCurvinessPercent)
                            {

                                _freePlayerPath.Add(new Point(lastPath.X + dif, j));
                                lastPath.X += dif;
                            }
                        }
                    }
                } while (++j < Length);
            }
            return _freePlayerPath;
        }

        public void MarkBeforeTutorial()
        {
            _isBeforeTutorialSection = true;
        }

        protected override void CreateSpecialVisuals()
        {
            BiomeHolder bio = this.CurrentCurve.Biome;


            GraphicsSectionBehaviour gsb = bio.StartSection;

            if (gsb != null)
            {
                EnviormentGraphicsPlacer.PlaceGraphics(gsb.GraphicsSection, this.LogicalStartPosition, this.CurrentCurve, true, _genericGraphicsLayout, false);
                // Lanes are registered from 10 rows before the logical start to the end of the
                // start graphics.
                for (int i = -10; i < gsb.GraphicsSection.Length; i++)
                {
                    SectionMapGenerator.RegisterHorizontalLane(i + LogicalStartPosition, false);
                }
            }
            else
            {
                // Without start graphics, ground fills the 15 rows that end just before the
                // section.
                SpecialVisuals.PlaceLevelFillingTile(-15 + LogicalStartPosition, this.CurrentCurve, 15, this.CurrentCurve.Biome.DefaultGroundMesh);
            }
        }

        protected internal override void OnCreateSection()
        {
        }

        protected override void FillGameplayLayout()
        {
            base.FillGameplayLayout();


            // Covers row -1 across the street; with width 6 that is X -3 to 2.
            for (int l = -_streetWidth / 2; l < _streetWidth / 2; l++)
            {
                AddGameplayElement(new Point(l, -1), new MapElementWalkable(), true, true);
            }

            if (MiveRix.Singleton<MapManager>.Instance.Parameters.LevelNumber == 0)
            {
                MapElementBlocker tutorialBlocker = new MapElementBlocker(BiomeType.City, true, false);
                AddGameplayElement(new Point(-1, 0), tutorialBlocker, true, true);
            }
        }
    }
}
