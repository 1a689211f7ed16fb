/*
 * Tracks which cells of a length-by-width grid are taken. MarkPoint sets every cell of a rectangle
 * and skips any cell outside the grid without error. IsFree returns false if any part of the
 * rectangle lies outside the grid or any of its cells is already set.
 */
using _WildCity.Map;

namespace _WildCity.Procedual.GraphicsSections
{
    public class OccupationMap
    {
        private readonly int _length;
        private readonly int _width;
        private bool[,] _map;

        public OccupationMap(int length, int width)
        {
            _length = length;
            _width = width;
            _map = new bool[length, width];
        }

        public void MarkPoint(Point pos, Point size)
        {
            for (int i = 0; i < size.X; i++)
            {
                for (int j = 0; j < size.Y; j++)
                {
                    if (pos.X + i < 0 || pos.Y + j < 0 || pos.X + i >= _length || pos.Y + j >= _width)
                    {
                        continue;
                    }
                    _map[pos.X + i, pos.Y + j] = true;
                }
            }
        }

        public bool IsFree(Point pos , Point size)
        {
            // Checks the far corner against the bounds. With length 5, anchor (4,0) and size 2x1,
            // the far x is 4 + 2 - 1 = 5, which is not below 5, so the result is false.
            if (pos.X < 0 || pos.Y < 0 || pos.X + size.X - 1 >= _length || pos.Y + size.Y - 1 >= _width)
            {
                return false;
            }

            for (int i = 0; i < size.X; i++)
            {
                for (int j = 0; j < size.Y; j++)
                {
                    if ( _map[pos.X + i, pos.Y + j])
                    {
                        return false;
                    }
                }
            }

            return true;
        }
    }
}
