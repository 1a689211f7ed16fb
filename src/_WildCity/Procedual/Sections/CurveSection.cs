using _WildCity.Map;

namespace _WildCity.Procedual.Sections
{
    /// <summary>
    /// The turn where the street changes direction: a square as wide as the street, which is also
    /// the first rows of the new curve. Leaving one of its tiles in the new direction turns the
    /// player and camera.
    /// </summary>
    [CodeOnly]
    public class CurveSection : Section
    {
        public override int Length
        {
            get { return CurrentCurve.Width; }
        }

        /// <summary>
        /// Starts the new curve at the old street's edge, so that its rows run across the old
        /// street and its lanes over the old rows; then schedules the next curve.
        /// </summary>
        protected internal override void OnCreateSection()
        {
            Curve previous = CurrentCurve;
            int width = previous.Width;
            Point center = GetWorldPosition(previous, LogicalStartPosition, 0);
            Point origin;
            SectionDirection direction;
            if (previous.IsRightDirection)
            {
                origin = new Point(center.X + width / 2, center.Y - width / 2 + 1);
                direction = SectionDirection.Left;
            }
            else
            {
                origin = new Point(center.X - width / 2, center.Y + width / 2 - 1);
                direction = SectionDirection.Right;
            }

            Curve curve = new Curve(origin, LogicalStartPosition, direction, width, previous.Biome);
            curve.IsChangingDirection = true;
            CurveMap.Instance.AddCurve(curve);
            CurrentCurve = curve;

            ContinuousParameters parameters = SectionMap.ContinuousParameters;
            parameters.LastCurvePosition = LogicalStartPosition;
            parameters.DistanceToNextCurve = CurveManager.GetDistanceToNextCurve();
        }

        protected override void FillGameplayLayout()
        {
            base.FillGameplayLayout();
            foreach (StreetTileInformation tile in GetStreetTiles())
            {
                new CameraTurnTrigger(this, tile.Position, CurrentCurve, CameraTurnTrigger.TurnTriggerMode.TurnOnPlayerTurn);
            }
        }
    }
}
