/*
 * Exposes a street center strip mesh, a varying-length wharf mesh and a water mesh as read-only
 * properties over serialized fields, so they are set in the inspector and not from code.
 */
using MiveRix;
using UnityEngine;

namespace _WildCity.Procedual
{
    public class GenericGraphicsSetup : ScriptableSingleton<GenericGraphicsSetup>
    {
        [SerializeField] private Mesh _streetCenterStrip;
        [SerializeField] private VaryingLengthMesh _wharfMesh;
        [SerializeField] private Mesh _waterMesh;

        public Mesh StreetCenterStrip
        {
            get { return _streetCenterStrip; }
        }

        public VaryingLengthMesh WharfMesh
        {
            get { return _wharfMesh; }
        }

        public Mesh WaterMesh
        {
            get { return _waterMesh; }
        }
    }
}
