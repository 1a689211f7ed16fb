namespace _WildCity.Enemies.Snake
{
    /// <summary>
    /// How one snake patrols its row: how far it slithers, how fast, how long it rests at each
    /// end, how long it is, and whether it comes from the right side of the street.
    /// </summary>
    public class SnakeParameters : EnemyParameters
    {
        public readonly int MaxMove;
        public readonly float Speed;
        public readonly float PauseDuration;
        public readonly float Length;
        public readonly bool FromRight;

        public SnakeParameters(int maxMove, float speed, float pauseDuration, float length, bool fromRight)
        {
            MaxMove = maxMove;
            Speed = speed;
            PauseDuration = pauseDuration;
            Length = length;
            FromRight = fromRight;
        }
    }
}
