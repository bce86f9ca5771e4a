// Stand-in for Unity's Material: a blank material asset; nothing is drawn, so textures set on it
// are not kept.
namespace UnityEngine
{
    public class Material : Object
    {
        internal Material()
        {
        }

        public void SetTexture(string name, Texture value)
        {
        }
    }
}
