using _WildCity.Map;

namespace _WildCity.Procedual
{
    /// <summary>
    /// One street tile of a section, in section coordinates (X across, Y the row).
    /// </summary>
    public class StreetTileInformation
    {
        public readonly Point Position;

        public StreetTileInformation(Point position)
        {
            Position = position;
        }
    }
}
