/*
 * Base class for map triggers that react to the player. Each trigger registers itself with the
 * section placement at its tile as soon as it is constructed, and reports the Trigger collision
 * type. Player collision events are forwarded to virtual hooks, and both the left and try-left
 * events go to OnPlayerTryLeave.
 */
using _WildCity.Map;
using _WildCity.Procedual;
using UnityEngine;

public abstract class PlayerTrigger : ICollisionObject
{
    public PlayerTrigger(ISectionPlacement sectionPlacement, Point position)
    {
        // Registration happens in the base constructor, so a subclass's constructor body runs only
        // after the trigger is already registered.
        sectionPlacement.AddCollisionObject(position, this);
    }

    #region ICollisionObject

    public CollisionObjectType CollisionObjectType { get { return CollisionObjectType.Trigger; } }
    public bool CollisionObjectEntered(ICollisionObject other)
    {
        if (other.CollisionObjectType == CollisionObjectType.Player)
            OnPlayerEnter();

        // Returns true for every object, whether or not it is the player.
        return true;
    }

    public void CollisionObjectLeft(ICollisionObject other)
    {
        if (other.CollisionObjectType == CollisionObjectType.Player)
            OnPlayerTryLeave();
    }

    public void CollisionObjectReachedCenter(ICollisionObject other)
    {
    }

    public void CollisionObjectTryLeft(ICollisionObject other)
    {
        if (other.CollisionObjectType == CollisionObjectType.Player)
            OnPlayerTryLeave();
    }

    protected virtual void OnPlayerEnter()
    {
    }

    public void FrontEnteredNewTile(Point point)
    {
    }
    protected virtual void OnPlayerTryLeave()
    {
    }
    #endregion ICollisionObject
}
