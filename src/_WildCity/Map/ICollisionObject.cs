/*
 * Contract for map collision objects: each reports its category and gets callbacks when another
 * object enters, reaches the center, tries to leave or leaves, and when its front enters a new
 * tile.
 */
namespace _WildCity.Map
{
    public interface ICollisionObject
    {
        CollisionObjectType CollisionObjectType { get; }
        bool CollisionObjectEntered(ICollisionObject other);
        void CollisionObjectLeft(ICollisionObject other);
        void CollisionObjectReachedCenter(ICollisionObject other);
        void CollisionObjectTryLeft(ICollisionObject other);
        void FrontEnteredNewTile(Point point);
    }
}
