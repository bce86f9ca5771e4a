// Stand-in for Unity's CanvasGroup: keeps alpha, interactable and blocksRaycasts. Selectable reads
// interactable; the start reads blocksRaycasts before it sends a pointer event.
namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        [SerializeField]
        private float _alpha = 1f;

        [SerializeField]
        private bool _interactable = true;

        [SerializeField]
        private bool _blocksRaycasts = true;

        public float alpha
        {
            get { return _alpha; }
            set { _alpha = Mathf.Clamp01(value); }
        }

        public bool interactable
        {
            get { return _interactable; }
            set { _interactable = value; }
        }

        public bool blocksRaycasts
        {
            get { return _blocksRaycasts; }
            set { _blocksRaycasts = value; }
        }
    }
}
