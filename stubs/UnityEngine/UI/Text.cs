// Stand-in for Unity's UI Text: keeps its string; nothing is drawn.
namespace UnityEngine.UI
{
    public class Text : Graphic
    {
        [SerializeField]
        private string _text = "";

        public string text
        {
            get { return _text; }
            set { _text = value; }
        }
    }
}
