/*
 * Pooled blocker object. Initialize stores the pool that spawned it. Each time it is enabled it
 * shows a mesh picked at random from its list. Unspawn returns its transform to that same pool.
 */
using System.Collections.Generic;
using PathologicalGames;
using ProceduralToolkit;
using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
public class BlockerPrefab : MonoBehaviour
{
    [SerializeField]
    private int _weight = 10;
    public int Weight
    {
        get { return _weight; }
    }

    private MeshFilter _meshFilter;
    [SerializeField]
    private List<Mesh> _meshes;
    [SerializeField]
    public AnimationCurve DestructionY;
    [SerializeField]
    public float DestructionRandomXZ = 5;

    private SpawnPool _pool; 

    public void Initialize(SpawnPool pool)
    {
        _pool = pool;
    }

    private void OnEnable()
    {
        if (_meshFilter == null)
        {
            _meshFilter = GetComponent<MeshFilter>();
        }
        // A new random mesh is assigned on every enable, so a pooled blocker can look different
        // each time it is reused.
        _meshFilter.mesh = _meshes.GetRandom();
    }

    public void Unspawn()
    {
        // Initialize must have run before this call, because _pool is only set there.
        _pool.Despawn(transform);
    }
}
