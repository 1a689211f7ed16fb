/*
 * A static-enemy collision object. When the player enters it, the player is killed with the stored
 * reason and DeathAnim. Every other collision callback does nothing.
 */
using _WildCity;

namespace _WildCity.Map
{
    public class PlayerKillCollisionObject : ICollisionObject
    {
        private KillReason _killReason;
        /// <summary>
        /// DeathAnim is not a constructor argument. It keeps its default unless it is assigned
        /// before the player enters.
        /// </summary>
        public DeathAnims DeathAnim;

        public PlayerKillCollisionObject(KillReason killReason)
        {
            _killReason = killReason;
        }

        public CollisionObjectType CollisionObjectType { get { return CollisionObjectType.StaticEnemy; } }

        public bool CollisionObjectEntered(ICollisionObject other)
        {
            if (other.CollisionObjectType == CollisionObjectType.Player)
                MiveRix.Singleton<Player>.Instance.Die(_killReason, DeathAnim);

            return true;
        }

        public void CollisionObjectLeft(ICollisionObject other)
        {
        }

        public void CollisionObjectReachedCenter(ICollisionObject other)
        {
        }

        public void CollisionObjectTryLeft(ICollisionObject other)
        {
        }

        public void FrontEnteredNewTile(Point point)
        {
        }
    }
}
