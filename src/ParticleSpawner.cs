/*
 * Spawns one particle system from the "Particles" pool, parents it to this object and plays it.
 * Start does nothing while a system is held. Stop halts the system, detaches it and forgets it, so
 * the next Start spawns a new one.
 */
using PathologicalGames;
using UnityEngine;

public class ParticleSpawner : MonoBehaviour
{
    [SerializeField] private ParticleSystem _particlePrefab;
    private ParticleSystem _spawnedParticles;

    public void Start()
    {
        if (_spawnedParticles != null)
        {
            return;
        }
        _spawnedParticles = PoolManager.Pools["Particles"].Spawn(_particlePrefab, transform.position, Quaternion.identity, transform);
        _spawnedParticles.Play();
    }

    public void Stop()
    {
        if (_spawnedParticles == null)
        {
            return;
        }
        _spawnedParticles.Stop();
        _spawnedParticles.transform.SetParent(null);
        _spawnedParticles = null;
    }
}
