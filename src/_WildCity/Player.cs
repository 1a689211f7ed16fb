using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using _WildCity.Enemies;
using _WildCity.Map;
using _WildCity.PowerUp;
using _WildCity.Procedual;
using _WildCity.Procedual.Sections;
using MiveRix;
using UnityEngine;

namespace _WildCity
{
    /// <summary>
    /// The player's animal. A tap hops one tile forward, a swipe one tile in its main direction
    /// (forward, back or sideways as seen on screen). The tile under the player is kept in the map,
    /// so entering a tile meets what stands on it.
    /// </summary>
    public class Player : Singleton<Player>, ICollisionObject
    {
        [SerializeField] private Transform _graphic;
        [SerializeField] private Animator _animator;
        [SerializeField] private float _jumpTime = 0.15f;
        [SerializeField] private float _jumpHeight = 0.5f;
        [Tooltip("Share of the screen height a touch must move to count as a swipe.")]
        [SerializeField] private float _swipeThreshold = 0.03f;
        [SerializeField] private float _respawnInvincibilityTime = 2f;
        [SerializeField] private float _birdCallSpeed = 10f;

        private bool _placed;
        private bool _levelFinished;
        private Curve _curve;
        private Point _mapPos;
        private float _invincibleUntil;

        private bool _jumping;
        private float _jumpProgress;
        private Vector3 _jumpStart;
        private Vector3 _jumpEnd;
        private Vector3? _nextMove;

        private bool _touching;
        private Vector2 _touchStart;

        private MovingPlatform _platform;

        private bool _dashing;
        private float _dashProgress;
        private float _dashDuration;
        private Vector3 _dashStart;
        private Vector3 _dashEnd;
        private Action _dashDone;

        private List<BirdCallMoves> _birdMoves;
        private int _birdMoveIndex;

        /// <summary>
        /// The run begins one row before the level's first row, in the middle lane of the first
        /// curve.
        /// </summary>
        public static Vector3 StartingPosition
        {
            get { return MapManager.Instance.CurveMap.Curves.First().GetWorldPosition(-1); }
        }

        public bool IsDead { get; set; }

        public bool BlockInput { get; set; }

        public bool IgnoreSwipe { get; set; }

        public bool IsInvincible
        {
            get { return Time.time < _invincibleUntil || _birdMoves != null; }
        }

        /// <summary>
        /// The run direction of the current curve.
        /// </summary>
        public Vector3 DistanceAxis
        {
            get { return _curve.IsRightDirection ? Vector3.right : Vector3.forward; }
        }

        public int LogicalPosition
        {
            get { return _curve.GetLogicalPosition(_mapPos); }
        }

        public float LogicalPositionFloat
        {
            get { return _curve.GetLogicalPositionFloat(transform.position); }
        }

        /// <summary>
        /// Where the current jump lands; the player's own position when standing.
        /// </summary>
        public Vector3 EndJump
        {
            get { return _jumpEnd; }
        }

        private Vector3 RightAxis
        {
            get { return new Vector3(DistanceAxis.z, 0, -DistanceAxis.x); }
        }

        private IEnumerator Start()
        {
            while (!MapManager.Instance.LevelGenerationDone)
                yield return null;
            _curve = MapManager.Instance.CurveMap.Curves.First();
            transform.position = StartingPosition;
            RotateToFront();
            _jumpEnd = transform.position;
            _mapPos = MapManager.GetMapPos(transform);
            MapManager.Instance.CollisionManualEnter(this, _mapPos);
            _placed = true;

            var model = ScriptableSingleton<AnimalPrefabSettings>.Instance.InstantiateAnimal(PlayerInventory.SelectedAnimalType);
            model.SetParent(_graphic, false);
        }

        private void Update()
        {
            if (!_placed || IsDead)
                return;

            if (_birdMoves != null)
                DoBirdFlight();
            else if (_dashing)
                DoDashMove();
            else if (_jumping)
                DoJumpMove();
            else if (_platform != null)
                FollowPlatform();

            if (_levelFinished)
                return;
            if (!BlockInput)
                ReadInput();
            if (LogicalPositionFloat < CameraNotifier.Instance.CurrentBottomLogicalPosition)
                Die(KillReason.Camera, DeathAnims.Generic);
        }

        /// <summary>
        /// Touch or mouse down starts a touch. Moving beyond the threshold is a swipe at once; a
        /// release before that is a tap.
        /// </summary>
        private void ReadInput()
        {
            if (Input.GetMouseButtonDown(0))
            {
                _touching = true;
                _touchStart = Input.mousePosition;
                return;
            }
            if (!_touching)
                return;

            Vector2 delta = (Vector2) Input.mousePosition - _touchStart;
            if (delta.magnitude > Screen.height * _swipeThreshold)
            {
                _touching = false;
                Swipe(delta);
            }
            else if (Input.GetMouseButtonUp(0))
            {
                _touching = false;
                Tap();
            }
        }

        private void Tap()
        {
            // A tap during the bird flight lands at the nearest stop instead.
            if (_birdMoves != null)
            {
                var moves = BirdCallPowerup.FindNearestStop();
                if (moves != null)
                {
                    _birdMoves = moves;
                    _birdMoveIndex = 0;
                }
                return;
            }
            DoJump();
        }

        private void Swipe(Vector2 delta)
        {
            if (IgnoreSwipe || _birdMoves != null)
                return;
            if (Mathf.Abs(delta.x) > Mathf.Abs(delta.y))
                Move(delta.x > 0 ? RightAxis : -RightAxis);
            else
                Move(delta.y > 0 ? DistanceAxis : -DistanceAxis);
        }

        public void DoJump()
        {
            Move(DistanceAxis);
        }

        /// <summary>
        /// One hop in the given direction. A move asked for during a hop follows when it lands. A
        /// tile that cannot be entered gives a hop on the spot, which leaves the position as it is.
        /// </summary>
        private void Move(Vector3 direction)
        {
            if (_dashing || _birdMoves != null)
                return;
            if (_jumping)
            {
                _nextMove = direction;
                return;
            }

            transform.rotation = Quaternion.LookRotation(direction);
            var target = MapManager.GetMapPos(transform.position + direction);
            if (!CanEnter(target))
            {
                Singleton<TutorialManager>.Instance.PlayerJumpAgainstBlocker();
                StartJump(transform.position);
                return;
            }

            Vector3 end = target.AsVector3;
            if (_platform != null)
            {
                // A slot of the same platform one step ahead keeps the player on it.
                var slot = _platform.CheckOverrideJumpTarget(transform.position, direction);
                if (slot.HasValue)
                    end = slot.Value;
            }
            // Read by the camera turn triggers when the player leaves their tile.
            CameraTurnTrigger.CurrentPlayerJumpDirection = new Vector2(Mathf.Round(direction.x), Mathf.Round(direction.z));
            Singleton<TutorialManager>.Instance.PlayerJumped();
            StartJump(end);
        }

        /// <summary>
        /// Walkable tiles can be entered; a blocker only with the invincibility power-up, and not if
        /// it also blocks invincible players. Off the map there is no tile.
        /// </summary>
        private bool CanEnter(Point point)
        {
            var element = MapManager.Instance.GameplayLayout.GetElementAt(point);
            if (element == null)
                return false;
            var top = element.TopMost;
            if (top.IsWalkable)
                return true;
            var blocker = top as MapElementBlocker;
            return blocker != null && !blocker.BlockInviPlayer &&
                   Singleton<PowerupManager>.Instance.ActivePowerup is InvincibilityPowerup;
        }

        private void StartJump(Vector3 end)
        {
            _jumpStart = transform.position;
            _jumpEnd = end;
            _jumpProgress = 0;
            _jumping = true;
            _animator.SetTrigger("jump");
        }

        private void DoJumpMove()
        {
            _jumpProgress = Mathf.MoveTowards(_jumpProgress, 1, Time.deltaTime / _jumpTime);
            var pos = Vector3.Lerp(_jumpStart, _jumpEnd, _jumpProgress);
            if (_jumpStart != _jumpEnd)
                pos.y += 4 * _jumpHeight * _jumpProgress * (1 - _jumpProgress);
            transform.position = pos;
            if (_platform != null)
                FollowPlatform();
            else
                UpdateMapPosition();
            if (_jumpProgress >= 1 && !IsDead)
                Land();
        }

        private void Land()
        {
            _jumping = false;
            CheckLevelEnd();
            if (_levelFinished)
                return;
            if (_nextMove.HasValue)
            {
                var next = _nextMove.Value;
                _nextMove = null;
                Move(next);
                return;
            }
            var ahead = MapManager.Instance.GameplayLayout.GetElementAt(MapManager.GetMapPos(transform.position + DistanceAxis));
            if (ahead != null && ahead.TopMost is MapElementBlocker)
            {
                Singleton<TutorialManager>.Instance.PlayerInfrontOfBlocker();
            }
        }

        /// <summary>
        /// Moves the player's collision to the tile under it once it has crossed into a new one.
        /// </summary>
        private void UpdateMapPosition()
        {
            var pos = MapManager.GetMapPos(transform);
            if (pos == _mapPos)
                return;
            var from = _mapPos;
            _mapPos = pos;
            MapManager.Instance.CollisionMove(this, from, pos);
        }

        /// <summary>
        /// The last row of the level's length wins; the end section always covers it, while the row
        /// after it may lie beyond the map.
        /// </summary>
        private void CheckLevelEnd()
        {
            if (_levelFinished || LogicalPosition < MapManager.Instance.LevelLength - 1)
                return;
            _levelFinished = true;
            ResultsMenu.Instance.Show(true, ScoreManager.Instance.Coins, ScoreManager.Instance.Diamonds, true);
        }

        /// <summary>
        /// Returns false when the player survives: while invincible, flying, shielded (the shield
        /// takes one hit and ends), rescued from water by the ring (used up) or after the level is
        /// won. Falling behind the camera gets through shields.
        /// </summary>
        public bool Die(KillReason killReason, DeathAnims deathAnim)
        {
            if (IsDead)
                return true;
            if (IsInvincible || _levelFinished)
                return false;
            var powerup = Singleton<PowerupManager>.Instance.ActivePowerup;
            if (killReason != KillReason.Camera)
            {
                if (powerup is InvincibilityPowerup)
                    return false;
                var shield = powerup as ShieldPowerup;
                if (shield != null)
                {
                    shield.TakeHit();
                    shield.End();
                    return false;
                }
                if (powerup is RescueRingPowerup && killReason == KillReason.Water)
                {
                    powerup.End();
                    return false;
                }
            }

            IsDead = true;
            _touching = false;
            _nextMove = null;
            if (powerup != null)
                powerup.Cancel();
            _animator.SetTrigger(deathAnim.ToString());
            ContinueMenu.Instance.Show(ScoreManager.Instance.Coins, ScoreManager.Instance.Diamonds);
            return true;
        }

        /// <summary>
        /// Continues the run on the tile of death, invincible for a moment, with the camera
        /// waiting until the player moves.
        /// </summary>
        public void Revive()
        {
            IsDead = false;
            _jumping = false;
            transform.position = _mapPos.AsVector3;
            _jumpEnd = transform.position;
            RotateToFront();
            SetInvincibility(_respawnInvincibilityTime, InvincibilityType.Respawn);
            _animator.SetTrigger("revive");
            Singleton<CameraController>.Instance.StopUntilPlayerMoves();
        }

        /// <summary>
        /// The type tells respawn from power-up invincibility; both protect alike.
        /// </summary>
        public void SetInvincibility(float duration, InvincibilityType invincibilityType)
        {
            _invincibleUntil = Mathf.Max(_invincibleUntil, Time.time + duration);
        }

        /// <summary>
        /// The run goes on along the curve, which becomes active: what waits for it starts.
        /// </summary>
        public void Turn(Curve curve)
        {
            _curve = curve;
            Singleton<CameraController>.Instance.Turn(curve);
            if (curve.OnBecomesActive != null)
                curve.OnBecomesActive();
        }

        public void RotateToFront()
        {
            transform.rotation = Quaternion.LookRotation(DistanceAxis);
        }

        #region Moving platforms

        public bool SamePlatform(MovingPlatform platform)
        {
            return _platform == platform;
        }

        public void OverrideJumpEndPos(Vector3 position)
        {
            _jumpEnd = position;
        }

        public void EnteredMovingPlatform(MovingPlatform platform)
        {
            _platform = platform;
        }

        public void LeftMovingPlatform(MovingPlatform platform)
        {
            if (_platform == platform)
                _platform = null;
        }

        /// <summary>
        /// The platform's movement of one step; a running hop moves along. A dash or flight has
        /// already left the platform.
        /// </summary>
        public void MoveOffset(Vector3 offset)
        {
            if (_platform == null)
                return;
            transform.position += offset;
            _jumpStart += offset;
            _jumpEnd += offset;
        }

        /// <summary>
        /// The carried player changes tile once the platform is on the new tile, so it never leaves
        /// the platform's tile. Carried off the map, the player drowns.
        /// </summary>
        private void FollowPlatform()
        {
            var element = MapManager.Instance.GameplayLayout.GetElementAt(MapManager.GetMapPos(transform));
            if (element == null)
                Die(KillReason.WaterOutOfMap, DeathAnims.Drowning);
            else if (element.CollisionObjectsOnMe.Contains(_platform))
                UpdateMapPosition();
        }

        #endregion

        #region Power-up moves

        /// <summary>
        /// Runs distance tiles straight ahead within duration, invincible, breaking what is in the
        /// way; input is free again afterwards.
        /// </summary>
        public void DoDash(int distance, float duration, Action onDone)
        {
            _nextMove = null;
            _dashStart = _mapPos.AsVector3;
            _dashEnd = _dashStart + DistanceAxis * distance;
            _jumpEnd = _dashEnd;
            _dashDuration = duration;
            _dashProgress = 0;
            _dashDone = onDone;
            _dashing = true;
            _platform = null;
            SetInvincibility(duration, InvincibilityType.Powerup);
            _animator.SetTrigger("dash");
        }

        private void DoDashMove()
        {
            _dashProgress = Mathf.MoveTowards(_dashProgress, 1, Time.deltaTime / _dashDuration);
            transform.position = Vector3.Lerp(_dashStart, _dashEnd, _dashProgress);
            UpdateMapPosition();
            if (_dashProgress < 1)
                return;
            _dashing = false;
            BlockInput = false;
            _dashDone();
            CheckLevelEnd();
        }

        /// <summary>
        /// Flies through the waypoints, switching curves where a waypoint says so, and lands below
        /// the last one, which ends the power-up.
        /// </summary>
        public void BirdCallMove(List<BirdCallMoves> moves)
        {
            _nextMove = null;
            _jumping = false;
            _birdMoves = moves;
            _birdMoveIndex = 0;
            _platform = null;
            Singleton<Bird>.Instance.StartFlight();
        }

        private void DoBirdFlight()
        {
            var move = _birdMoves[_birdMoveIndex];
            transform.position = Vector3.MoveTowards(transform.position, move.Target, _birdCallSpeed * Time.deltaTime);
            if (transform.position != move.Target)
                return;
            if (move.TurnCurveOnReached != null)
                Turn(move.TurnCurveOnReached);
            _birdMoveIndex++;
            if (_birdMoveIndex < _birdMoves.Count)
                return;

            _birdMoves = null;
            transform.position = MapManager.GetMapPos(transform).AsVector3;
            _jumpEnd = transform.position;
            UpdateMapPosition();
            Singleton<Bird>.Instance.EndFlight();
            BirdCallPowerup.Finished();
            CheckLevelEnd();
        }

        #endregion

        #region ICollisionObject

        public CollisionObjectType CollisionObjectType
        {
            get { return CollisionObjectType.Player; }
        }

        public bool CollisionObjectEntered(ICollisionObject other)
        {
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

        #endregion
    }
}
