// Stand-in for HeurekaGames: Extensions.Remap, a linear map of a value from one range to another.
namespace HeurekaGames
{
    public static class Extensions
    {
        public static float Remap(this float value, float from1, float to1, float from2, float to2)
        {
            return (value - from1) / (to1 - from1) * (to2 - from2) + from2;
        }
    }
}
