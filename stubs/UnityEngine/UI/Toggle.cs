// Stand-in for Unity's UI Toggle: a tap flips isOn while the toggle is active and interactable;
// each change of isOn raises onValueChanged.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Toggle : Selectable, IPointerClickHandler
    {
        [SerializeField]
        private bool _isOn;

        // Runtime listeners are not serialised, so a clone starts with none, as in Unity.
        private UnityEvent<bool> _onValueChanged = new UnityEvent<bool>();

        public UnityEvent<bool> onValueChanged
        {
            get { return _onValueChanged; }
            set { _onValueChanged = value; }
        }

        public bool isOn
        {
            get { return _isOn; }
            set
            {
                if (_isOn == value)
                {
                    return;
                }
                _isOn = value;
                _onValueChanged.Invoke(_isOn);
            }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (!isActiveAndEnabled || !IsInteractable())
            {
                return;
            }
            isOn = !isOn;
        }
    }
}
