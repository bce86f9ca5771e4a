// Stand-in for Unity's UI InputField: keeps its text, cut to characterLimit when one is set.
namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        [SerializeField]
        private string _text = "";

        [SerializeField]
        private int _characterLimit;

        public string text
        {
            get { return _text; }
            set
            {
                _text = value ?? "";
                if (_characterLimit > 0 && _text.Length > _characterLimit)
                {
                    _text = _text.Substring(0, _characterLimit);
                }
            }
        }

        /// <summary>Most characters the text may hold; 0 means no limit.</summary>
        public int characterLimit
        {
            get { return _characterLimit; }
            set { _characterLimit = value; }
        }
    }
}
