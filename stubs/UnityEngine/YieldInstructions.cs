// Stand-in of Unity's coroutine yield types: YieldInstruction, Coroutine, WaitForSeconds,
// WaitForEndOfFrame, WaitForFixedUpdate, AsyncOperation. The PlayerLoop resumes a coroutine when
// the thing it waits for is done.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_seconds;

        public WaitForSeconds(float seconds)
        {
            m_seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }

        /// <summary>
        /// Only 0 or 1 here; Unity reports fractional progress while loading.
        /// </summary>
        public float progress
        {
            get { return isDone ? 1f : 0f; }
        }

        public bool allowSceneActivation = true;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_owner;
        internal readonly IEnumerator m_routine;
        internal readonly string m_methodName;
        internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        internal object m_waitFor;
        internal int m_waitFrame;
        internal float m_resumeTime;
        internal bool m_done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            m_owner = owner;
            m_routine = routine;
            m_methodName = methodName;
            m_stack.Push(routine);
        }
    }
}
