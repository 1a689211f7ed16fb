using System;
using System.Collections.Generic;
using _WildCity.Data;
using _WildCity.Procedual;
using Galbezo.HapticFeedback;
using Google2u;
using MiveRix;
using UnityEngine;

namespace _WildCity.PowerUp
{
    /// <summary>
    /// One power-up asset. Init starts it; DoUpdate counts its time down, and expiry, Cancel or End
    /// finish it once, calling OnEnd and then the callback given to Init.
    /// </summary>
    public abstract class PowerupBase : ScriptableObject
    {
        [SerializeField] private List<Section> _sectionsAfterPowerup = new List<Section>();
        [SerializeField] private int _minDistanceToCurve;

        private Action _onFinished;
        private bool _running;

        public abstract PowerupType Type { get; }

        public float Duration { get; protected set; }

        public virtual float TimeLeft { get; protected set; }

        /// <summary>
        /// 0 when started, 1 when the time is used up.
        /// </summary>
        public virtual float Progress
        {
            get { return 1 - TimeLeft / Duration; }
        }

        /// <summary>
        /// Sections placed after the power-up on the map; an empty list needs no special section.
        /// </summary>
        public List<Section> SectionsAfterPowerup
        {
            get { return _sectionsAfterPowerup; }
        }

        public int MinDistanceToCurve
        {
            get { return _minDistanceToCurve; }
        }

        /// <summary>
        /// Level 1 reads the first column of the config lists; the manager's debug level wins.
        /// </summary>
        protected int Level
        {
            get
            {
                var manager = Singleton<PowerupManager>.Instance;
                var level = manager.OverrideItemLevel ? manager.CustomItemLevel : PlayerInventory.GetPowerupInfo(Type).Level;
                return Mathf.Max(level, 1);
            }
        }

        private GSPowerupConfigRow ConfigRow
        {
            get { return GSPowerupConfig.Instance.GetRow(Type.ToString()); }
        }

        public virtual void Init(Action onFinished)
        {
            _onFinished = onFinished;
            _running = true;
            // A duration set before this call (BirdCall) is kept; Finish clears it again.
            if (Duration <= 0)
            {
                Duration = GetListValue(ConfigRow._DurationPerLevel);
            }
            TimeLeft = Duration;
            OnStart();
        }

        public virtual void DoUpdate()
        {
            if (!_running)
                return;
            TimeLeft = Mathf.Max(TimeLeft - Time.deltaTime, 0);
            OnUpdate();
            if (TimeLeft <= 0)
            {
                Finish();
            }
        }

        public void Cancel()
        {
            Finish();
        }

        public void End()
        {
            Finish();
        }

        public int GetValueForPowerupLevel()
        {
            return GetListValue(ConfigRow._LevelupValue1);
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnUpdate()
        {
        }

        protected virtual void OnEnd()
        {
        }

        protected void HapticFeedback()
        {
            HapticFeedbackPlugin.ImpactOccured(ImpactFeedbackStyle.Medium);
        }

        private void Finish()
        {
            if (!_running)
                return;
            _running = false;
            Duration = 0;
            OnEnd();
            if (_onFinished != null)
            {
                _onFinished();
            }
        }

        /// <summary>
        /// Levels past the end of a list use its last entry.
        /// </summary>
        private T GetListValue<T>(List<T> values)
        {
            return values[Mathf.Min(Level, values.Count) - 1];
        }
    }
}
