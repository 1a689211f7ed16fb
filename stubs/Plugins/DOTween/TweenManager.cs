// Stand-in for DOTween (DG.Tweening): the hidden updater that advances all live tweens every frame.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    internal static class TweenManager
    {
        private static readonly List<Tween> _tweens = new List<Tween>();
        private static DOTweenComponent _component;

        internal static void Add(Tween tween)
        {
            if (_component == null)
            {
                var go = new GameObject("[DOTween]");
                go.hideFlags = HideFlags.HideAndDontSave;
                _component = go.AddComponent<DOTweenComponent>();
                Object.DontDestroyOnLoad(go);
            }
            _tweens.Add(tween);
        }

        internal static void Remove(Tween tween)
        {
            _tweens.Remove(tween);
        }

        internal static void Update(float deltaTime, float unscaledDeltaTime)
        {
            // Callbacks may start or kill tweens while this runs, so it walks a copy.
            foreach (var tween in _tweens.ToArray())
            {
                if (tween.TargetDestroyed)
                {
                    tween.Kill();
                }
                // A tween that throws is killed alone; the others go on.
                try { tween.Goto(tween._position + (tween._isIndependentUpdate ? unscaledDeltaTime : deltaTime)); }
                catch (System.Exception e) { Debug.LogException(e); tween.Kill(); }
            }
            _tweens.RemoveAll(t => !t._active);
        }
    }

    internal class DOTweenComponent : MonoBehaviour
    {
        private void Update()
        {
            TweenManager.Update(Time.deltaTime, Time.unscaledDeltaTime);
        }
    }
}
