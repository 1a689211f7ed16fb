using _WildCity.Procedual;
using MiveRix;
using UnityEngine;

namespace _WildCity.Map
{
    /// <summary>
    /// Tracks the logical rows under the camera's top and bottom screen edges and tells the map's
    /// elements when their rows have been reached, so they appear and vanish as the camera scrolls.
    /// Edges only ever move forward. The map is told every frame, so an element added behind an
    /// edge during the run is reached on the next frame.
    /// </summary>
    public class CameraNotifier : Singleton<CameraNotifier>
    {
        private int _currentTopLogicalPosition = int.MinValue;
        private int _currentBottomLogicalPosition = int.MinValue;

        public int CurrentTopLogicalPosition
        {
            get { return _currentTopLogicalPosition; }
        }

        public int CurrentBottomLogicalPosition
        {
            get { return _currentBottomLogicalPosition; }
        }

        /// <summary>
        /// Runs in Update, so the camera has already been placed by its LateUpdate of the frame
        /// before; the camera stays disabled until the level is generated.
        /// </summary>
        private void Update()
        {
            CameraController cameraController = Singleton<CameraController>.Instance;
            if (cameraController == null || !cameraController.enabled || !MapManager.Instance.LevelGenerationDone)
                return;

            Curve curve = cameraController.CurrentCurve;
            int top = Mathf.FloorToInt(cameraController.GetLogicalPositionForCurve(curve, true));
            int bottom = Mathf.FloorToInt(cameraController.GetLogicalPositionForCurve(curve, false));

            _currentTopLogicalPosition = Mathf.Max(_currentTopLogicalPosition, top);
            _currentBottomLogicalPosition = Mathf.Max(_currentBottomLogicalPosition, bottom);

            GameplayLayout layout = MapManager.Instance.GameplayLayout;
            layout.CallDistanceFunctions(Edge.Top, _currentTopLogicalPosition);
            layout.CallDistanceFunctions(Edge.Bottom, _currentBottomLogicalPosition);
        }
    }
}
