/*
 * Internal choice between two tab groups, Generic and Collision, valued 0 and 1.
 */
using UnityEngine;



namespace _WildCity.Enemies
{
    internal enum InspectorTab
    {
        Generic,
        Collision,
    }
}
