/*
 * Base class for the gameplay modules that fill a section. Each module holds an easy and a hard
 * parameter set and a difficulty curve. Its D-helpers pass both values and the curve to
 * DifficultyManager to get the value, random pick or range for the current difficulty. Init must
 * run before Generate for modules that use the street layout, and it builds a StreetLayout only
 * for a positive width.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AdvancedInspector;
using UnityEngine;
using _WildCity.Map;
using _WildCity.Procedual.GraphicsSections;
using MiveRix;

namespace _WildCity.Procedual.Sections.Gameplay
{
    [Serializable]
    public abstract class GameplayModule<T> : IGameplayModule where T : ParametersBase
    {
        [SerializeField]
        protected T _easy;
        [SerializeField]
        protected T _hard;
        [SerializeField]
        protected AnimationCurve _difficultyCurve = new AnimationCurve(new[] { new Keyframe(0f, 0f, 1f, 1f), new Keyframe(1f, 1f, 1f, 1f) });

        protected StreetLayout _streetLayout;


        public abstract int Priority { get; }

        /// <summary>
        /// StreetLayout compares this against distanceToLastCurve plus a tile's row, so the default
        /// -1 admits every row where that sum is zero or more.
        /// </summary>
        public virtual int MinDistanceLastCurve
        {
            get
            {
                return -1;
            }
        }

        protected enum GMDifficulty
        {
            Easy,
            Hard,
        }

        public abstract void Generate(ISectionPlacement sectionPlacement);

        public virtual void Init(List<Point> streetTiles, int distanceToLastCurve, int streetwidth = 0)
        {
            // With a width of zero or less the layout keeps its previous value, which is null on a
            // fresh module, and LineIsFree then reports every line free.
            if(streetwidth > 0)
            {
                _streetLayout = new StreetLayout(streetTiles, streetwidth, MinDistanceLastCurve, distanceToLastCurve);
            }
        }

        /// <summary>
        /// Checks every other tile in the point's row; the point itself is removed first, so its
        /// own occupancy does not count. GetLine returns a new list, so removing from it leaves
        /// AllTiles intact.
        /// </summary>
        protected bool LineIsFree(Point point, ISectionPlacement sectionPlacement)
        {
            if(_streetLayout != null)
            {
                List<Point> line = _streetLayout.GetLine(point);
                line.Remove(point);
                for (int i = 0; i < line.Count; i++)
                {
                    Point p = line[i];
                    if(!sectionPlacement.IsFree(p))
                    {
                        return false;
                    }
                }                
                
            }
            return true;
        }

        protected float DGetValue(float min, float max)
        {
            return DifficultyManager.GetValue(min, max, _difficultyCurve);
        }
        protected float DGetRandom(RangeFloat min, RangeFloat max)
        {
            return DifficultyManager.GetRandom(min, max, _difficultyCurve);
        }
        /// <summary>
        /// Interpolates the two ends separately: with easy 1..5, hard 3..9 and a lerp of 0.5, it
        /// returns 2..7.
        /// </summary>
        protected RangeFloat DGetRangeForDifficulty(RangeFloat min, RangeFloat max)
        {
            float lerp = DifficultyManager.GetLerp(_difficultyCurve);

            float retMin = Mathf.Lerp(min.min, max.min, lerp);
            float retMax = Mathf.Lerp(min.max, max.max, lerp);

            return new RangeFloat(retMin, retMax);
        }
        protected int DGetRandom(RangeInt min, RangeInt max)
        {
            return DifficultyManager.GetRandom(min, max, _difficultyCurve);
        }

        protected RangeInt DGetRange(RangeInt min, RangeInt max)
        {
            return DifficultyManager.GetRange(min, max, _difficultyCurve);
        }
        protected RangeFloat DGetRange(RangeFloat min, RangeFloat max)
        {
            return DifficultyManager.GetRange(min, max, _difficultyCurve);
        }
        protected class StreetLayout
        {
            public List<Point> AllTiles;
            public List<Point> LeftBorderTiles = new List<Point>();
            public List<Point> RightBorderTiles = new List<Point>();

            private readonly int _streetWidth = 0;

            /// <summary>
            /// Assumes allTiles are ordered row by row with exactly streetWidth tiles per row. A
            /// counter marks the first tile of each row as a left border and the streetWidth-th
            /// tile as a right border, then resets. Border tiles are kept only when
            /// distanceToLastCurve + Y exceeds the minimum: with distance 2 and minimum 3, rows
            /// from Y 2 on qualify.
            /// </summary>
            public StreetLayout(List<Point> allTiles, int streetWidth, int MinDistanceToLastCurve, int distanceToLastCurve)
            {
                int tileInRow = 0;

                // Keeps the caller's list itself; ClearFreePath later swaps in new lists rather
                // than editing it.
                AllTiles = allTiles;
                _streetWidth = streetWidth;

                for (int i = 0; i < allTiles.Count; i++)
                {
                    tileInRow++;
                    Point p = allTiles[i];

                    if (tileInRow == 1 && distanceToLastCurve + p.Y > MinDistanceToLastCurve)
                    {
                        LeftBorderTiles.Add(p);
                    }
                    if (tileInRow == streetWidth)
                    {
                        if (distanceToLastCurve + p.Y > MinDistanceToLastCurve)
                        {
                            RightBorderTiles.Add(p);
                        }
                        tileInRow = 0;
                    }
                }
            }

            public int StreetWidth
            {
                get
                {
                    return _streetWidth;
                }
            }

            public List<Point> GetLine(Point point)
            {
                List<Point> retPoints = new List<Point>();
                for (int i = 0; i < AllTiles.Count; i++)
                {
                    Point p = AllTiles[i];
                    if (p.Y == point.Y)
                    {
                        retPoints.Add(p);
                    }
                }
                return retPoints;
            }

            public void ClearFreePath(List<Point> freePath)
            {

                // Except builds new lists and also drops duplicate entries.
                AllTiles = AllTiles.Except(freePath).ToList();
                LeftBorderTiles = LeftBorderTiles.Except(freePath).ToList();
                RightBorderTiles = RightBorderTiles.Except(freePath).ToList();
            }

            /// <summary>
            /// Find yields default(Point) when no border tile has that row, e.g. a row excluded by
            /// the curve distance or cleared as free path.
            /// </summary>
            public Point GetLeftBorderPoint(Point point)
            {
                return LeftBorderTiles.Find(p => p.Y == point.Y);
            }
            public Point GetRightBorderPoint(Point point)
            {
                return RightBorderTiles.Find(p => p.Y == point.Y);
            }
        }
    }

    [Serializable]
    public class Parameters : ParametersBase
    {
        [RangeValue(0, 50)]
        public RangeInt Amount = new RangeInt(5, 10);
    }
}
