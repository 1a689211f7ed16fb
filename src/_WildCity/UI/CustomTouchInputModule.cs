using UnityEngine;
using UnityEngine.EventSystems;

namespace _WildCity.UI
{
    /// <summary>
    /// The menu's input module. While ForceOnlyInteractWithThisObject is set, taps on anything but
    /// that object (or its children) are dropped; the first tap on it lifts the restriction.
    /// </summary>
    public class CustomTouchInputModule : StandaloneInputModule, ICustomEventSystem
    {
        private GameObject _forceOnlyInteractWithThisObject;

        public static CustomTouchInputModule Instance { get; private set; }

        public GameObject ForceOnlyInteractWithThisObject
        {
            set { _forceOnlyInteractWithThisObject = value; }
        }

        private void Awake()
        {
            Instance = this;
        }

        private void OnDestroy()
        {
            if (Instance == this)
                Instance = null;
        }

        protected override bool HandleHostClick(GameObject target)
        {
            if (_forceOnlyInteractWithThisObject != null)
            {
                if (target == null || !target.transform.IsChildOf(_forceOnlyInteractWithThisObject.transform))
                    return false;
                _forceOnlyInteractWithThisObject = null;
            }
            return base.HandleHostClick(target);
        }
    }
}
