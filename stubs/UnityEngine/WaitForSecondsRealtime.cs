// Stand-in for Unity's WaitForSecondsRealtime: a coroutine waits this much unscaled time.
namespace UnityEngine
{
    public class WaitForSecondsRealtime
    {
        internal readonly float _seconds;

        public WaitForSecondsRealtime(float time)
        {
            _seconds = time;
        }
    }
}
