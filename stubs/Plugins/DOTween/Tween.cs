// Stand-in for DOTween (DG.Tweening): tweens, tweeners and sequences that interpolate over the game loop's time.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public abstract class Tween
    {
        internal float _duration;
        internal float _position;
        internal bool _active = true;
        internal bool _started;
        internal bool _isIndependentUpdate;
        internal TweenCallback _onComplete;
        internal UnityEngine.Object _target;

        internal Tween(float duration)
        {
            _duration = duration;
            TweenManager.Add(this);
        }

        public bool IsActive()
        {
            return _active;
        }

        public void Kill(bool complete = false)
        {
            if (!_active)
            {
                return;
            }
            if (complete)
            {
                Goto(_duration);
            }
            _active = false;
            OnKill();
        }

        public void Complete()
        {
            Goto(_duration);
        }

        // Moves the tween to the given elapsed time; reaching the end completes and kills it.
        internal void Goto(float position)
        {
            if (!_active)
            {
                return;
            }
            if (!_started)
            {
                _started = true;
                Startup();
            }
            _position = Mathf.Min(position, _duration);
            Render(_position);
            if (_position >= _duration)
            {
                _active = false;
                if (_onComplete != null)
                {
                    _onComplete();
                }
            }
        }

        internal bool TargetDestroyed
        {
            get { return !ReferenceEquals(_target, null) && _target == null; }
        }

        protected virtual void Startup() { }
        protected abstract void Render(float position);
        protected virtual void OnKill() { }
    }

    public abstract class Tweener : Tween
    {
        internal Ease _ease = Ease.OutQuad;
        internal AnimationCurve _easeCurve;
        internal bool _isSpeedBased;

        internal Tweener(float duration) : base(duration) { }

        protected override void Render(float position)
        {
            float t = _duration > 0f ? position / _duration : 1f;
            Apply(_easeCurve != null ? EaseCurve(t) : EaseFunctions.Evaluate(_ease, t));
        }

        private float EaseCurve(float t)
        {
            float curveLength = _easeCurve.length == 0 ? 0f : _easeCurve[_easeCurve.length - 1].time;
            return _easeCurve.Evaluate(t * curveLength);
        }

        internal abstract void Apply(float easedTime);
        internal abstract void SetFrom();
    }

    internal sealed class TweenerCore<T> : Tweener
    {
        private readonly DOGetter<T> _getter;
        private readonly DOSetter<T> _setter;
        private readonly Func<T, T, float, T> _lerp;
        private readonly Func<T, T, float> _distance;
        private T _startValue;
        private T _endValue;
        private bool _isFrom;

        internal TweenerCore(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration,
            Func<T, T, float, T> lerp, Func<T, T, float> distance, UnityEngine.Object target) : base(duration)
        {
            _getter = getter;
            _setter = setter;
            _endValue = endValue;
            _lerp = lerp;
            _distance = distance;
            _target = target;
        }

        protected override void Startup()
        {
            if (!_isFrom)
            {
                _startValue = _getter();
            }
            // Speed based: the given duration is units per second.
            if (_isSpeedBased && _distance != null)
            {
                _duration = _duration > 0f ? _distance(_startValue, _endValue) / _duration : 0f;
            }
        }

        internal override void Apply(float easedTime)
        {
            _setter(_lerp(_startValue, _endValue, easedTime));
        }

        // The given end value becomes the start, the current value the end; the target jumps to the start at once.
        internal override void SetFrom()
        {
            _isFrom = true;
            _startValue = _endValue;
            _endValue = _getter();
            _setter(_startValue);
        }
    }

    public sealed class Sequence : Tween
    {
        private readonly List<KeyValuePair<float, Tween>> _children = new List<KeyValuePair<float, Tween>>();

        internal Sequence() : base(0f) { }

        /// <summary>
        /// There is no check that the sequence has not started yet; DOTween locks a sequence once
        /// it starts and refuses later appends.
        /// </summary>
        public Sequence Append(Tween tween)
        {
            TweenManager.Remove(tween);
            _children.Add(new KeyValuePair<float, Tween>(_duration, tween));
            _duration += tween._duration;
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            _duration += interval;
            return this;
        }

        protected override void Render(float position)
        {
            for (int i = 0; i < _children.Count; i++)
            {
                if (position >= _children[i].Key && !_children[i].Value.TargetDestroyed)
                {
                    _children[i].Value.Goto(position - _children[i].Key);
                }
            }
        }

        protected override void OnKill()
        {
            foreach (var child in _children)
            {
                child.Value.Kill();
            }
        }
    }
}
