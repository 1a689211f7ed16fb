/*
 * Declares a singleton type that has no members of its own.
 */
using _WildCity.PowerUp;
using UnityEngine;

namespace _WildCity.Map
{
    public class PowerupSpawner : MiveRix.Singleton<PowerupSpawner>
    {

    }

}
