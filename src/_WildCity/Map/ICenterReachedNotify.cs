/*
 * A collision object that also takes a callback with the map point whose center was reached.
 */
namespace _WildCity.Map
{
    public interface ICenterReachedNotify : ICollisionObject
    {
        void ObjectCenterReached(Point point);
    }
}
