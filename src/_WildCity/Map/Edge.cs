/*
 * Names the top and bottom edge, valued 0 and 1.
 */
namespace _WildCity.Map
{
    public enum Edge
    {
        Top = 0,
        Bottom = 1
    }
}
