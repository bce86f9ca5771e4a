// Stand-in for Unity's UI Button: a tap calls onClick while the button is active and
// interactable.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Button : Selectable, IPointerClickHandler
    {
        // Runtime listeners are not serialised, so a clone starts with none, as in Unity.
        private UnityEvent _onClick = new UnityEvent();

        public UnityEvent onClick
        {
            get { return _onClick; }
            set { _onClick = value; }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (!isActiveAndEnabled || !IsInteractable())
            {
                return;
            }
            _onClick.Invoke();
        }
    }
}
