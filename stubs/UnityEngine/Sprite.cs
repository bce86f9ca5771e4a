// Stand-in for Unity's Sprite: a blank sprite asset (Resources placeholders).
namespace UnityEngine
{
    public class Sprite : Object
    {
        internal Sprite()
        {
        }
    }
}
