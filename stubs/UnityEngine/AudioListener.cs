// Stand-in for Unity's AudioListener: a marker component; nothing is heard.
namespace UnityEngine
{
    public class AudioListener : Behaviour
    {
    }
}
