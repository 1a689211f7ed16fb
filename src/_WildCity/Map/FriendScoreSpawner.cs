using System.Collections;
using System.Collections.Generic;
using _WildCity.Procedual;
using MiveRix;
using UnityEngine;
using UnityEngine.UI;

namespace _WildCity.Map
{
    /// <summary>
    /// Marks the row of this run at which the player's total score passes the next friend on the
    /// leaderboard. The marker is never put on or next to a bridge between two biomes; it moves on
    /// past it.
    /// </summary>
    public class FriendScoreSpawner : Singleton<FriendScoreSpawner>
    {
        [SerializeField]
        private Transform _friendMarkerPrefab;

        private readonly List<int> _bridgePositions = new List<int>();

        public void RegisterBridgePosition(int logicalPosition)
        {
            _bridgePositions.Add(logicalPosition);
        }

        private IEnumerator Start()
        {
            // Placed once the run has begun, when the player's score counts.
            while (!MapManager.Instance.PlayerHasMoved)
                yield return null;

            FacebookHandler facebookHandler = Singleton<FacebookHandler>.Instance;
            Friend friend = facebookHandler == null ? null : facebookHandler.FindNextFriend();
            if (friend == null)
                yield break;

            long row = friend.Score - (long) CloudOnce.CloudVariables.Highscore;
            if (row <= 0 || row >= MapManager.Instance.LevelLength)
                yield break;
            int markerRow = (int) row;
            while (IsAtBridge(markerRow))
                markerRow++;

            Curve curve = MapManager.Instance.CurveMap.GetCurveForLogicalPosition(markerRow);
            Transform marker = Instantiate(_friendMarkerPrefab, curve.GetWorldPosition(markerRow), Quaternion.identity);
            Text nameText = marker.GetComponentInChildren<Text>();
            if (nameText != null)
                nameText.text = friend.Name;
        }

        private bool IsAtBridge(int logicalPosition)
        {
            foreach (int bridge in _bridgePositions)
            {
                if (Mathf.Abs(bridge - logicalPosition) <= 1)
                    return true;
            }
            return false;
        }
    }
}
