/*
 * Exposes one write-only property that takes the GameObject interaction is restricted to.
 */
using UnityEngine;

namespace _WildCity.UI
{
    public interface ICustomEventSystem
    {
        GameObject ForceOnlyInteractWithThisObject { set; }
    }
}
