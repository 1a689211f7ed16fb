using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace MiveRix
{
    /// <summary>
    /// A Button that also reports taps while it is not interactable, e.g. to explain why it is off.
    /// </summary>
    public class THButton : Button
    {
        public UnityEvent OnDisabledClick = new UnityEvent();

        public override void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left && IsActive() && !IsInteractable())
            {
                OnDisabledClick.Invoke();
                return;
            }
            base.OnPointerClick(eventData);
        }
    }
}
