// Stand-in for the Unity engine (UnityEngine): coroutines and the yield instructions the scripts use,
// resumed by the frame loop on the stand-in's clock.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public void Reset()
        {
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float m_Until;

        public WaitForSecondsRealtime(float time)
        {
            // Unlike Unity, where realtimeSinceStartup follows the wall clock, here it moves only
            // by the delta given to each Host.Step, so this waits on stepped time.
            m_Until = Time.realtimeSinceStartup + time;
        }

        public override bool keepWaiting
        {
            get { return Time.realtimeSinceStartup < m_Until; }
        }
    }

    /// <summary>
    /// A running coroutine: a stack of iterators (a yielded IEnumerator runs nested) and what the top one
    /// waits for.
    /// </summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal IEnumerator Root { get; }
        internal bool done;
        internal bool atEndOfFrame;
        int m_ResumeFrame;
        float m_ResumeTime;
        object m_Waiting;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            Root = routine;
            m_Stack.Push(routine);
        }

        internal void Stop()
        {
            done = true;
            m_Stack.Clear();
        }

        internal bool Ready(bool endOfFrame)
        {
            if (done || atEndOfFrame != endOfFrame) return false;
            // End-of-frame waiters resume in a second pass of Host.Step, after Update and the
            // other coroutines; unlike Unity, no rendering happens in between.
            if (endOfFrame) return true;
            if (Time.frameCount < m_ResumeFrame || Time.time < m_ResumeTime) return false;
            if (m_Waiting is Coroutine other) return other.done;
            if (m_Waiting is IEnumerator custom) return !custom.MoveNext();
            return true;
        }

        /// <summary>Runs the coroutine until it yields something to wait for, or ends.</summary>
        internal void Resume()
        {
            m_Waiting = null;
            atEndOfFrame = false;
            while (!done)
            {
                IEnumerator top = m_Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Stop();
                    return;
                }
                if (done) return;
                if (!moved)
                {
                    m_Stack.Pop();
                    if (m_Stack.Count == 0) done = true;
                    continue;
                }
                object current = top.Current;
                m_ResumeFrame = Time.frameCount + 1;
                m_ResumeTime = 0f;
                switch (current)
                {
                    case WaitForSeconds wait:
                        m_ResumeTime = Time.time + wait.m_Seconds;
                        return;
                    case WaitForEndOfFrame _:
                        atEndOfFrame = true;
                        return;
                    case Coroutine other:
                        if (other.done) continue;
                        m_Waiting = other;
                        return;
                    case CustomYieldInstruction custom:
                        if (!custom.keepWaiting) continue;
                        m_Waiting = custom;
                        return;
                    case IEnumerator nested:
                        m_Stack.Push(nested);
                        continue;
                    default:
                        return;
                }
            }
        }
    }
}
