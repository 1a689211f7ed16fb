/*
 * Follows the player with the camera along the current curve. Start waits until the level has been
 * generated, then sets up a scroll state on the first curve. Each LateUpdate advances the logical
 * position and the sideways offset of that state. During a turn it also advances the previous
 * curve's state and blends the two by a factor that a tween drives. The blended point is then used
 * to rotate the camera and to place it back and to the side. The settings used are read again on
 * every call and depend on whether the screen is landscape or portrait.
 */
using System;
using System.Collections;
using System.Linq;
using AdvancedInspector;
using DG.Tweening;
using MiveRix;
using _WildCity.Map;
using _WildCity.Procedual;
using UnityEngine;

namespace _WildCity
{
    public class CameraController : Singleton<CameraController>
    {
        /// <summary>
        /// One of these sets is used per screen orientation. OriginialMinimumSpeed is filled from
        /// MinimumSpeed in Start so that StopCamera can restore it later.
        /// </summary>
        [Serializable]
        private class CameraControllerSettings
        {
            [SerializeField]
            [Group("Camera Rotation")]
            [Inspect]
            public AnimationCurve RotationEasingCurve;
            [Inspect]
            [Group("Camera Rotation")]
            [SerializeField]
            public float AngelLeftUp = 10f;
            [Inspect]
            [Group("Camera Rotation")]
            [SerializeField]
            public float AngelRightUp = 80f;
            [Inspect]
            [Group("Camera Rotation")]
            [SerializeField]
            public float RotLerp = 0.8f;
            [Inspect]        
            [SerializeField]
            [Group("Horizontal Movement")]
            public float HorizontalOffset = 2f;
            [Inspect]
            [SerializeField]
            [Group("Horizontal Movement")]
            public float HorizontalScrollWeight = 0.5f;
            [Inspect]         
            [SerializeField][Group("Horizontal Movement")]
            public AnimationCurve HorizontalScrollSpeedCurve;
            [Group("Vertical Movement")]
            [Inspect]
            [SerializeField]
            public float MinimumSpeed = 0.5f;
            [Inspect]         
            [SerializeField][Group("Vertical Movement")]
            public float ScrollPositionOffset = 3f;
            [Inspect]         
            [SerializeField][Group("Vertical Movement")]
            public AnimationCurve ScrollSpeedCurve;
            [SerializeField]
            public float CamDistance = 21f;
            public float OriginialMinimumSpeed;
        }

        /// <summary>
        /// Camera placement relative to one curve: VerticalPosition is a logical position along the
        /// curve, ScrollPosition is its world point, and HorizontalPosition is the sideways offset.
        /// Two of these exist so that a turn can blend from the old curve to the new one.
        /// </summary>
        private struct CameraScrollState
        {
            public float HorizontalPosition;
            public Vector3 ScrollPosition;
            public float VerticalPosition;
            public Curve Curve;
        }
        private Transform _player;
        private Player _playerScript;
        private Vector3 _playerStartPos;
        private bool _doMove;

        private CameraScrollState _currentState;
        private CameraScrollState _lastState;
        [SerializeField]
        private CameraControllerSettings _mobileCameraSettings;
        [SerializeField]
        private CameraControllerSettings _landscapeCameraSettings;
        [SerializeField]
        private Camera _camera;
        /// <summary>
        /// 0 selects AngelLeftUp and 1 selects AngelRightUp. With the defaults of 10 and 80, a
        /// value of 0.5 gives a yaw of 45 degrees.
        /// </summary>
        private float _rotationNormalized = 1;

        /// <summary>
        /// At 1 only the current state counts. Turn resets it to 0 and tweens it back to 1 over one
        /// second.
        /// </summary>
        private float _turnCompletionFactor = 1;

        private float Rotation
        {
            get
            {
                return Mathf.Lerp(SelectedCameraSettings.AngelLeftUp, SelectedCameraSettings.AngelRightUp, _rotationNormalized);
            }
        }

        public Curve CurrentCurve
        {
            get
            {
                // Falls back to the first curve of the map while no curve has been assigned yet.
                return _currentState.Curve ?? MapManager.Instance.CurveMap.Curves.First();
            }
        }

        public bool CameraStopped
        {
            get
            {
                // StopCamera marks a stop by setting MinimumSpeed to 0. This check only looks at
                // the settings for the current orientation.
                return SelectedCameraSettings.MinimumSpeed <= 0;
            }
        }

        public bool IsTurning { get; private set; }

        [SerializeField]
        private float _verticalStartOffset = 1;
        
        private CameraControllerSettings SelectedCameraSettings
        {
            // A square screen counts as portrait here, since width must be strictly greater than
            // height for the landscape settings.
            get { return Screen.width > Screen.height ? _landscapeCameraSettings : _mobileCameraSettings; }
        }


        private IEnumerator Start() {
            // Disabled so that LateUpdate does not run before the map, the player and the first
            // curve exist.
            enabled = false;   
            while (!MapManager.Instance.LevelGenerationDone)
                yield return null;
            enabled = true;
            _player = Player.Instance.transform;
            _playerScript = Player.Instance;
            _playerStartPos = Player.StartingPosition;

            _currentState = new CameraScrollState { Curve = MapManager.Instance.CurveMap.Curves.First() };
            _lastState = _currentState;
            // The starting yaw matches the direction of the first curve at once, with no tween.
            _rotationNormalized = _currentState.Curve.IsRightDirection ? 1 : 0;

            _mobileCameraSettings.OriginialMinimumSpeed = _mobileCameraSettings.MinimumSpeed;
            _landscapeCameraSettings.OriginialMinimumSpeed = _landscapeCameraSettings.MinimumSpeed;

            // Both values jump straight to their targets instead of easing in. The logical
            // position is then moved back by _verticalStartOffset so the camera starts slightly
            // behind the player.
            CalculateHorizontalOffset(ref _currentState, true);
            CalculateVerticalMovement(ref _currentState, true);
            _currentState.VerticalPosition -= _verticalStartOffset ;
            // The camera holds still until the player leaves _playerStartPos.
            _doMove = false;
        }

        public void DebugToggleStopCamera()
        {
            StopCamera(!CameraStopped);
        }

        public void StopCamera(bool stop)
        {
            // Stopping sets the minimum speed of both orientations to 0. Resuming copies back the
            // values captured in Start.
            _mobileCameraSettings.MinimumSpeed = stop ? 0 : _mobileCameraSettings.OriginialMinimumSpeed;
            _landscapeCameraSettings.MinimumSpeed = stop ? 0 : _landscapeCameraSettings.OriginialMinimumSpeed;
        }

        private void DoRotation()
        {
            // Keeps the current pitch, takes the yaw from Rotation and sets roll to zero.
            transform.rotation = Quaternion.Euler(new Vector3(transform.rotation.eulerAngles.x, Rotation, 0));
        }

        public void StopUntilPlayerMoves()
        {
            _doMove = false;
            // The player's current position becomes the new rest point, and LateUpdate resumes
            // scrolling once the player moves away from it.
            _playerStartPos = Player.Instance.transform.position;
        }

        private void LateUpdate()
        {
            // Nothing updates while the game is paused, meaning timeScale is within 0.001 of zero.
            if (Time.timeScale.Nearly(0, 0.001f))
            {
                return;
            }

            // The first frame the player is away from the rest point, the map is told once and the
            // minimum scroll speed starts to apply.
            if (!_doMove && _player.transform.position != _playerStartPos)
            {
                MapManager.Instance.PlayerStartedMoving();
                _doMove = true;
            }

            // After the player dies the camera freezes where it is.
            if (_playerScript.IsDead)
                return;

            CalculateVerticalMovement(ref _currentState, false);
            CalculateHorizontalOffset(ref _currentState, false);
            // While turning, the previous curve's state keeps tracking the player as well, so the
            // blend away from it stays smooth.
            if (IsTurning)
            {
                CalculateVerticalMovement(ref _lastState, false);
                CalculateHorizontalOffset(ref _lastState, false);
            }
            Vector3 scrollPosition = Vector3.Lerp(_lastState.ScrollPosition, _currentState.ScrollPosition, _turnCompletionFactor);
            float horizontalPosition = Mathf.Lerp(_lastState.HorizontalPosition, _currentState.HorizontalPosition, _turnCompletionFactor);
            DoRotation();

            // Translate works in local space after the rotation. The camera is pulled back along
            // its view by CamDistance and then shifted sideways by the blended offset.
            transform.position = scrollPosition;
            transform.Translate(Vector3.back * SelectedCameraSettings.CamDistance);
            transform.Translate(Vector3.right * horizontalPosition);
        }
        /// <summary>
        /// Takes the player's sideways offset from the curve origin, clamps it to plus or minus 4,
        /// weights it and adds the base offset, and flips the sign on right-running curves. With
        /// the defaults, a player 6 units off gives 4, so the target is 2 + 4 × 0.5 = 4, or -4 on a
        /// right curve. The speed comes from the distance left to that target.
        /// </summary>
        private void CalculateHorizontalOffset(ref CameraScrollState state, bool jumpToTarget = false)
        {
            float location = state.Curve.GetHorizontalOffset(_player.transform.position);
            float direction = Mathf.Min(Mathf.Abs(location), 4f) * Mathf.Sign(location);
            float target = SelectedCameraSettings.HorizontalOffset + (direction * SelectedCameraSettings.HorizontalScrollWeight);
            target *= state.Curve.IsRightDirection ? -1 : 1;
            float speed = SelectedCameraSettings.HorizontalScrollSpeedCurve.Evaluate(Mathf.Abs(target - state.HorizontalPosition));
            if (jumpToTarget)
            {
                state.HorizontalPosition = target;
                return;
            } 
            state.HorizontalPosition = Mathf.Lerp(state.HorizontalPosition, target, speed * Time.deltaTime);
        }

        /// <summary>
        /// The speed comes from ScrollSpeedCurve at the player's lead over the camera. Dividing by
        /// timeScale cancels the scaling in deltaTime, so speed from the curve applies per real
        /// second. The minimum speed is multiplied by timeScale first, so it follows game time. A
        /// timeScale below 0.05 is treated as 0.05.
        /// </summary>
        private void CalculateVerticalMovement(ref CameraScrollState state, bool reset = false)
        {
            float playerLocation = state.Curve.GetLogicalPositionFloat(_player.position);
            float distance = playerLocation - state.VerticalPosition;
            float speed = SelectedCameraSettings.ScrollSpeedCurve.Evaluate(distance);
            if (_doMove)
            {
                speed = Mathf.Max(speed, SelectedCameraSettings.MinimumSpeed * Time.timeScale);
            }
            
            if (reset)
                state.VerticalPosition = playerLocation;
            else
                state.VerticalPosition += speed * Time.deltaTime / Mathf.Max(0.05f, Time.timeScale);
            // The world point is taken ScrollPositionOffset logical units ahead of the camera's
            // logical position.
            state.ScrollPosition = state.Curve.GetWorldPosition(state.VerticalPosition + SelectedCameraSettings.ScrollPositionOffset);
        }

        public void Turn(Curve curve)
        {
            // A turn onto a curve with the same direction changes nothing.
            if (_currentState.Curve.IsRightDirection == curve.IsRightDirection)
                return;
            // The old state is kept as the start of the blend, and the new state is snapped to the
            // player on the new curve.
            _lastState = _currentState;
            _currentState.Curve = curve;
            CalculateHorizontalOffset(ref _currentState, true);        
            CalculateVerticalMovement(ref _currentState, true);
            IsTurning = true;
            _turnCompletionFactor = 0;
            int target = curve.IsRightDirection ? 1 : 0;
            // SetUpdate(true) makes both tweens ignore timeScale, so a turn always takes one real
            // second. Only the rotation tween clears IsTurning.
            DOTween.To(() => _rotationNormalized, value => _rotationNormalized = value, target, 1)
                .SetEase(SelectedCameraSettings.RotationEasingCurve)
                .OnComplete(() => IsTurning = false)
                .SetUpdate(true);
            DOTween.To(() => _turnCompletionFactor, value => _turnCompletionFactor = value, 1, 1)
                .SetEase(SelectedCameraSettings.RotationEasingCurve)
                .SetUpdate(true);
        }

        /// <summary>
        /// Get logical position of a curves corner as seen on screen.
        /// </summary>
        /// <param name="topBosition">If true, top corner of a curve is returned. Otherwise, bottom corner is returned.</param>
        public float GetLogicalPositionForCurve(Curve curve, bool topBosition)
        {
            // Viewport corners: a top corner is top-right (1,1) for right curves and top-left
            // (0,1) otherwise. A bottom corner is bottom-left (0,0) or bottom-right (1,0).
            Vector2 point;
            if (topBosition)
            {
                point = curve.IsRightDirection ? Vector2.one : Vector2.up;
            }
            else
            {
                point = curve.IsRightDirection ? Vector2.zero : Vector2.right;
            }
            Plane yPlane = new Plane(Vector3.up, Vector3.zero);
            Ray ray = _camera.ViewportPointToRay(point);
            float yDistance;
            // The ray hits the ground plane at y = 0 and the hit point is converted to the curve's
            // logical position. If the ray does not reach the plane, the method returns 0.
            if (yPlane.Raycast(ray, out yDistance))
            {
                Vector3 point3D = ray.GetPoint(yDistance);
                return curve.GetLogicalPositionFloat(point3D);
            }
            return 0;
        }

        public void DisableCam()
        {
            // The audio listener is switched together with the camera.
            _camera.enabled = false;
            AudioManager.Instance.SetListenerActive(false);
        }

        public void EnableCam()
        {
            _camera.enabled = true;
            AudioManager.Instance.SetListenerActive(true);
        }

    }
}
