// Stand-in for Unity's Texture2D: a blank texture asset (Resources placeholders).
namespace UnityEngine
{
    public class Texture2D : Texture
    {
        internal Texture2D()
        {
        }
    }
}
