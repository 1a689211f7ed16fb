/*
 * Seasonal mesh lookup: an inspector-edited list pairs usual varying-length meshes with their
 * replacements, and HasReplacementVaryingMesh finds a mesh's pair.
 */
using System;
using System.Collections.Generic;
using MiveRix;
using UnityEngine;

/// <summary>
/// Seasonal look: meshes that replace the usual ones while the season runs (none by default).
/// </summary>
public class SeasonSettings : ScriptableSingleton<SeasonSettings>
{
    [Serializable]
    private class VaryingMeshReplacement
    {
        public VaryingLengthMesh Original;
        public VaryingLengthMesh Replacement;
    }

    [SerializeField] private List<VaryingMeshReplacement> _varyingMeshReplacements = new List<VaryingMeshReplacement>();

    public bool HasReplacementVaryingMesh(VaryingLengthMesh mesh, out VaryingLengthMesh replacement)
    {
        for (int i = 0; i < _varyingMeshReplacements.Count; i++)
        {
            // The first matching pair wins, so a duplicated original gets its earlier replacement.
            if (_varyingMeshReplacements[i].Original == mesh)
            {
                replacement = _varyingMeshReplacements[i].Replacement;
                return true;
            }
        }

        // With no match the out value is null and false is returned.
        replacement = null;
        return false;
    }
}
