// Stand-in for Unity's RuntimePlatform: the platforms the game names, and Android, where it runs.
namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXPlayer = 1,
        IPhonePlayer = 8,
        Android = 11
    }
}
