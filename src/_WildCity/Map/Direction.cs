namespace _WildCity.Map
{
    /// <summary>
    /// A turn about the vertical axis; the value is the angle in degrees.
    /// </summary>
    public enum Direction
    {
        D0 = 0,
        D90 = 90,
        D180 = 180,
        D270 = 270,
        Right = D90,
        Left = D270
    }
}
