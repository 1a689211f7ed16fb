namespace _WildCity.Map
{
    /// <summary>
    /// Modifies a map element using custom functions
    /// </summary>
    public enum MapElementModifier
    {
        /// <summary>
        /// Implicit values follow declaration order: CarStopZone is 0 and BlockDirection is 1.
        /// </summary>
        CarStopZone,
        BlockDirection
    }
}
