using UnityEngine;

namespace _WildCity.Rewards
{
    /// <summary>
    /// Handles rareness levels
    /// </summary>
    public enum Rareness
    {
        /// <summary>
        /// Explicit values 0 to 4 keep each tier's number fixed if members move.
        /// </summary>
        Normal = 0,
        Rare = 1,
        Epic = 2,
        Legendary = 3,
        Exclusive = 4
    }
}
