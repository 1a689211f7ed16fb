/*
 * At startup, marks the map tile under this object with the CarStopZone modifier; in the editor,
 * it draws a "stop" icon on that tile.
 */
using UnityEngine;
using _WildCity.Map;
using _WildCity.Procedual.Sections;

namespace _WildCity.Enemies
{
    public class CarStopZone : MonoBehaviour
    {
        private void Start()
        {
            MapManager.Instance.AddModifier(MapElementModifier.CarStopZone,
                MapManager.GetMapPos(transform));
        }

        public void OnDrawGizmos()
        {
            Gizmos.DrawIcon(MapManager.GetMapPos(transform).AsVector3, "stop");
        }
    }
}
