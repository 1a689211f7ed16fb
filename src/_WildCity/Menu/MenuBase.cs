using UnityEngine;

namespace _WildCity.Menu
{
    /// <summary>
    /// Base of the in-game menus: one instance per type, shown and hidden by switching its Canvas,
    /// so the object itself stays active and keeps running its coroutines and callbacks.
    /// </summary>
    public abstract class MenuBase<T> : MonoBehaviour where T : MenuBase<T>
    {
        public static T Instance { get; private set; }

        private Canvas _canvas;

        protected virtual void Awake()
        {
            Instance = (T) this;
            _canvas = GetComponent<Canvas>();
            ChangeCanvasState(false);
        }

        public void ChangeCanvasState(bool state)
        {
            _canvas.enabled = state;
        }
    }
}
