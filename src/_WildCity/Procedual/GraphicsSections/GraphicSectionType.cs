/*
 * Section graphic placement as inner, outer or both, valued 0 to 2.
 */
using UnityEngine;

namespace _WildCity.Procedual.GraphicsSections
{
    public enum GraphicSectionType{Inner, Outer, Both}
}
