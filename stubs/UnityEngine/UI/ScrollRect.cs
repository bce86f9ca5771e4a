// Stand-in for Unity's UI ScrollRect: nothing scrolls, so onValueChanged is only kept for its
// listeners.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class ScrollRect : MonoBehaviour
    {
        // Runtime listeners are not serialised, so a clone starts with none, as in Unity.
        private UnityEvent<Vector2> _onValueChanged = new UnityEvent<Vector2>();

        public UnityEvent<Vector2> onValueChanged
        {
            get { return _onValueChanged; }
            set { _onValueChanged = value; }
        }
    }
}
