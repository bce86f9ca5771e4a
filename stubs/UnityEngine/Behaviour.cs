// Stand-in for Unity's Behaviour: a component that can be enabled and disabled.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        /// <summary>Kept in a serialised field so that clones keep it.</summary>
        [SerializeField]
        private bool _enabled = true;

        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value)
                {
                    return;
                }
                _enabled = value;
                if (this is MonoBehaviour mb)
                {
                    Engine.EnabledChanged(mb);
                }
            }
        }

        internal bool isActiveAndEnabled => _enabled && _gameObject.activeInHierarchy;
    }
}
