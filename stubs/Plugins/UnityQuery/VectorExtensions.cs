// Stand-in for UnityQuery: vector copies with one component replaced.
using UnityEngine;

namespace UnityQuery
{
    public static class VectorExtensions
    {
        public static Vector2 WithX(this Vector2 vector, float x)
        {
            return new Vector2(x, vector.y);
        }
    }
}
