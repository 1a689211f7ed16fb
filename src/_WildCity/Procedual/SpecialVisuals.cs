/*
 * Static helpers that draw level-wide features through a GenericGraphicsLayout set by Initialize,
 * which must run before any tile is placed. They draw crossing streets with stripes and car
 * trails, rivers with wharves at both banks, and ground or street fill tiles. Each street or river
 * registers its rows as horizontal lanes at absolute positions. lastYPosition is shared across all
 * calls, so a street row directly after the previous one gets stripes.
 */
using UnityEngine;
using _WildCity.Map;
using _WildCity.Procedual.GraphicsSections;
using _WildCity.Procedual.Sections;
using MiveRix;

namespace _WildCity.Procedual
{
    public static class SpecialVisuals
    {
        private static GenericGraphicsLayout _layout;
        /// <summary>
        /// Starts at -100 so the first street row is not treated as following another.
        /// </summary>
        private static int lastYPosition = -100;

        private static int TotalWidth
        {
            get
            {
                return EnviormentGraphicsPlacer.EnviGRaphicsRange.max - EnviormentGraphicsPlacer.EnviGRaphicsRange.min;
            }
        }

        private static AdvancedInspector.RangeInt WidthRange
        {
            get
            {
                return EnviormentGraphicsPlacer.EnviGRaphicsRange;
            }
        }

        public static void Initialize(GenericGraphicsLayout layout)
        {
            _layout = layout;
        }

        public static void SpawnCrossingStreet(Point position, ISectionPlacement sectionPlacement, int length)
        {
            for (int i = 0; i < length; i++)
            {
                // Stripes go only on even X, negative values included, of a row that directly
                // follows the last street row. With position.Y 4 and length 2, row 4 gets stripes
                // only if the previous row drawn was 3, while row 5 always does.
                bool followsLastStreet = lastYPosition == position.Y + i - 1;

                for (int x = Section.SurroundingWidth.min; x <= Section.SurroundingWidth.max; x++)
                {
                    Point p = new Point(x, position.Y + i);
                    if (x % 2 == 0 && followsLastStreet)
                    {
                        sectionPlacement.AddGraphicsElement(p, ScriptableSingleton<StreetGraphicsManager>.Instance.HorizontalStripesMesh, Direction.D270);
                    }
                }

                sectionPlacement.AddGraphicsElement(new Point(Section.SurroundingWidth.min, i + position.Y), ScriptableSingleton<StreetGraphicsManager>.Instance.CarTrailsMesh.GetMesh(20), Direction.D180);
                sectionPlacement.MarkHorizontalStreetPosition(position.Y + i);
                lastYPosition = position.Y + i;
                SectionMapGenerator.RegisterHorizontalLane(position.Y + i + sectionPlacement.SectionStartPosition, true);
            }

            // After the loop, one fill tile with the street mesh spans all length rows.
            PlaceLevelFillingTile(position.Y + sectionPlacement.SectionStartPosition, sectionPlacement.CurrentCurve, length, sectionPlacement.CurrentCurve.Biome.StreetMesh);
        }

        public static void SpawnRiver(Point position, ISectionPlacement sectionPlacement, int riverLength)
        {
            for (int i = 0; i < riverLength; i++)
            {
                SectionMapGenerator.RegisterHorizontalLane(position.Y + i + sectionPlacement.SectionStartPosition, true);
            }

            PlaceLevelFillingTile(position.Y + sectionPlacement.SectionStartPosition, sectionPlacement.CurrentCurve, riverLength, ScriptableSingleton<GenericGraphicsSetup>.Instance.WaterMesh);
            // Wharves sit one row before the river at the left edge facing D180 and one row after
            // it at the right edge facing D0; with Y 3 and length 2, they are on rows 2 and 5.
            SpawnWharf(position.Y - 1, Direction.D180, sectionPlacement);
            SpawnWharf(position.Y + riverLength, Direction.D0, sectionPlacement);
        }

        private static void SpawnWharf(int position, Direction direction, ISectionPlacement sectionPlacement)
        {
            int x;
            if (direction == Direction.D180)
            {
                x = Section.SurroundingWidth.min;
            }
            else
            {
                x = Section.SurroundingWidth.max;
            }

            sectionPlacement.AddGraphicsElement(new Point(x, position), ScriptableSingleton<GenericGraphicsSetup>.Instance.WharfMesh.GetMesh(22), direction);
        }

        public static void PlaceLevelFillingTile(int logicalPosition, Curve curve, int length, Mesh meshToUse)
        {
            PlaceStreetTile(logicalPosition, curve, TotalWidth, WidthRange.min, length, meshToUse);
        }

        public static void PlaceSideGropund(int logicalPosition, Curve curve, int length, bool rightSide, Mesh meshToUse = null)
        {
            if (meshToUse == null)
            {
                meshToUse = curve.Biome.DefaultGroundMesh;
            }

            // With WidthRange -8..12 and curve width 6, the right side spans 8 tiles from -8 and
            // the other side spans 6 tiles from 6.
            if (rightSide)
            {
                PlaceStreetTile(logicalPosition, curve, -WidthRange.min, WidthRange.min, length, meshToUse);
            }
            else
            {
                PlaceStreetTile(logicalPosition, curve, WidthRange.max - curve.Width, curve.Width, length, meshToUse);
            }
        }

        public static void PlaceStreetTile(int logicalPosition, Curve curve, int width, float horizontalPosition, int length, Mesh meshToUse)
        {
            // Moves horizontalPosition from the first tile's column to the block's centre relative
            // to the curve: with curve width 6, width 4 and position 0, it becomes 0 - 2 + 1.5 =
            // -0.5.
            horizontalPosition -= curve.Width * 0.5f - 1f;
            horizontalPosition += (width - 1) * 0.5f;

            Point position = new Point(curve.GetWorldPosition(logicalPosition));

            if (curve.IsRightDirection)
            {
                // length * 0.5 - 0.5 centres a block of length rows that starts at the logical
                // position, e.g. 1 for 3 rows; the scale stretches the mesh to length by width.
                Vector3 offset = new Vector3(length * 0.5f - 0.5f, 0f, horizontalPosition);
                Vector3 scale = new Vector3(length, 1f, width);
                _layout.AddMesh(position, curve, meshToUse, Point.One, scale, offset, 0, false);
            }
            else
            {
                horizontalPosition--;
                Vector3 offset = new Vector3(horizontalPosition, 0f, length * 0.5f - 0.5f);
                Vector3 scale = new Vector3(width, 1f, length);
                _layout.AddMesh(position, curve, meshToUse, Point.One, scale, offset, 0, false);
            }
        }
    }
}
