// Stand-in for Unity's Coroutine: a running routine of a behaviour; the engine loop steps it.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour _owner;
        internal readonly IEnumerator _routine;

        /// <summary>The routine and the enumerators it yielded, innermost on top.</summary>
        internal readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();

        /// <summary>What it waits for: a yield instruction, an operation or another coroutine; null for the next frame.</summary>
        internal object _waitFor;
        internal int _resumeFrame;
        internal double _resumeTime;
        internal bool _done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            _owner = owner;
            _routine = routine;
            _stack.Push(routine);
        }
    }
}
