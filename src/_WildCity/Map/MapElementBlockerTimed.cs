/*
 * Shows a timed blocker as two pooled prefabs at its tile, one for each phase, and swaps which one
 * is active whenever the base cycle changes phase. Spawning and despawning follow the base's
 * activation. The base's per-frame time update drives the shaking: a new strength is drawn at the
 * start of each shake window, then the shown prefab gets a fresh random tilt every frame until the
 * switch.
 */
using AdvancedInspector;
using MiveRix;
using PathologicalGames;
using UnityEngine;

namespace _WildCity.Map
{
    /// <summary>
    /// A blocker that is lowered (walkable) for the safe time and raised (blocking) for the block
    /// time. The shown prefab wobbles during the last shake time before each switch.
    /// </summary>
    public class MapElementBlockerTimed : MapElementTimed
    {
        private readonly GameObject _blockingPrefab;
        private readonly GameObject _safePrefab;
        private readonly float _shakeTime;
        private readonly RangeFloat _shakeStrength;
        private Transform _blockingInstance;
        private Transform _safeInstance;
        private float _strength;

        public MapElementBlockerTimed(GameObject blockingPrefab, GameObject safePrefab, float safeTime, float blockTime,
            float shakeTime, RangeFloat shakeStrength)
            : base(null, safeTime, blockTime)
        {
            _blockingPrefab = blockingPrefab;
            _safePrefab = safePrefab;
            _shakeTime = shakeTime;
            _shakeStrength = shakeStrength;
        }

        public override bool IsWalkable
        {
            get { return !IsDangerous; }
        }

        public override CollisionObjectType CollisionObjectType
        {
            get { return CollisionObjectType.Blocker; }
        }

        protected override void OnActivated()
        {
            _blockingInstance = PoolManager.Pools["Objects"].Spawn(_blockingPrefab.transform, _worldPosition.AsVector3, Quaternion.identity);
            _safeInstance = PoolManager.Pools["Objects"].Spawn(_safePrefab.transform, _worldPosition.AsVector3, Quaternion.identity);
            ShowPhase();
        }

        protected override void OnDeactivated()
        {
            // ShowPhase left one of the two inactive; both are set active again before they return
            // to the pool.
            _blockingInstance.gameObject.SetActive(true);
            _safeInstance.gameObject.SetActive(true);
            PoolManager.Pools["Objects"].Despawn(_blockingInstance);
            PoolManager.Pools["Objects"].Despawn(_safeInstance);
        }

        protected override void OnPhaseChanged()
        {
            ShowPhase();
        }

        private void ShowPhase()
        {
            _blockingInstance.gameObject.SetActive(IsDangerous);
            _safeInstance.gameObject.SetActive(!IsDangerous);
            // Clears any shake tilt left from the phase that just ended.
            _blockingInstance.rotation = Quaternion.identity;
            _safeInstance.rotation = Quaternion.identity;
        }

        /// <summary>
        /// Each shake draws its strength, a tilt in degrees, from the shake strength range.
        /// </summary>
        protected override void OnTimePassed(float previous, float now, float cycle)
        {
            // The two moments are the starts of the shake windows; -shake time wraps to the end of
            // the cycle. With safe 2, block 3 and shake 0.5, the cycle is 5 and a strength is
            // drawn at 1.5 and at 4.5.
            if (Passed(previous, now, _safeTime - _shakeTime, cycle) || Passed(previous, now, -_shakeTime, cycle))
                _strength = UnityUtils.RandomBetween(_shakeStrength);

            float phaseEnd = IsDangerous ? cycle : _safeTime;
            if (now < phaseEnd - _shakeTime)
                return;
            Transform shown = IsDangerous ? _blockingInstance : _safeInstance;
            shown.rotation = Quaternion.Euler(Random.Range(-_strength, _strength), 0, Random.Range(-_strength, _strength));
        }
    }
}
