// Stand-in for Unity's WaitForEndOfFrame: a coroutine waits for the end of the frame.
namespace UnityEngine
{
    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }
}
