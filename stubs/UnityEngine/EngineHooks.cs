// Stand-in for Unity's engine internals (part of the frame loop, see core's Engine): physics after
// each fixed step, animations after LateUpdate.
namespace UnityEngine
{
    internal static partial class Engine
    {
        static partial void AfterFixedStep()
        {
            Physics.Step();
        }

        static partial void AfterLateUpdate()
        {
            Animation.AdvanceAll();
        }
    }
}
