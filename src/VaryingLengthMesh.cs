/*
 * Supplies a prebuilt mesh for a requested path length, first deferring to a seasonal replacement
 * asset when SeasonSettings reports one for this asset. Horizontal-lane assets hold a single mesh,
 * while other assets hold one mesh per length, looked up by its offset from the minimum of
 * _lengthRange.
 */
using ProceduralToolkit;
using System.Collections.Generic;
using _WildCity.Map;
using UnityEngine;

public class VaryingLengthMesh : ScriptableObject
{
    [SerializeField]
    private Mesh _mesh;
    [SerializeField]
    private Mesh _endMesh;

#pragma warning disable 414
    [SerializeField]
    private bool _isHorizontalLane;
    [SerializeField]
    private float _rotationOffset;

    [AdvancedInspector.Inspect("IsNotHorizontalLane")]
    [SerializeField]
    [AdvancedInspector.RangeValue(1, 20)]
    private AdvancedInspector.RangeInt _lengthRange = new AdvancedInspector.RangeInt(1, 5);

#pragma warning restore 414
    [SerializeField]
    private List<Mesh> _builtMeshes = new List<Mesh>();


    /// <summary>
    /// Returns a mesh with the given pathLength.
    /// Make sure that the given length is inside the Range between "Min Length" and "Max Length".
    /// </summary>
    public Mesh GetMesh(int pathLength)
    {
        VaryingLengthMesh alternative;
        if(MiveRix.ScriptableSingleton<SeasonSettings>.Instance.HasReplacementVaryingMesh(this, out alternative))
        {
            return alternative.GetMesh(pathLength);
        }

        if (_isHorizontalLane)
        {
            return _builtMeshes[0];
        }
        else
        {
            // Out-of-range lengths are clamped and logged rather than rejected: with range 1..5, a
            // request for 7 returns the mesh at index 4.
            if (pathLength > _lengthRange.max)
            {
                Debug.Log("Required Mesh Length exeeds setup", this);
                pathLength = _lengthRange.max;
            }
            if (pathLength < _lengthRange.min)
            {
                Debug.Log("Required Mesh Length is too small", this);
                pathLength = _lengthRange.min;
            }

            return _builtMeshes[pathLength - _lengthRange.min];
        }
    }

    private bool IsNotHorizontalLane()
    {
        return !_isHorizontalLane;
    }
}
