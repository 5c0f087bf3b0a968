// Stand-in for UnityEngine.MonoBehaviour and its coroutines (Unity engine): a coroutine runs at
// once to its first yield, then resumes in the player loop as Unity documents for each yield.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal readonly List<Coroutine> m_Coroutines = new List<Coroutine>();


        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (gameObject == null || !gameObject.activeInHierarchy)
            {
                Debug.LogError("StartCoroutine on '" + name + "' does nothing: its GameObject is not active.");
                return null;
            }
            Coroutine c = new Coroutine(this, routine);
            m_Coroutines.Add(c);
            c.Step();
            return c;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine == null) return;
            routine.Stop();
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in m_Coroutines.ToArray()) c.Stop();
        }
    }

    public class YieldInstruction
    {
    }

    /// <summary>A running coroutine: its stack of nested enumerators and what it waits for.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_Owner;
        private readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        private object m_Waiting;
        private double m_ResumeTime;
        internal bool m_Done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner;
            m_Stack.Push(routine);
        }

        internal void Stop()
        {
            m_Done = true;
            m_Stack.Clear();
            m_Owner.m_Coroutines.Remove(this);
        }

        /// <summary>Whether what the coroutine waits for is over, in the phase given.</summary>
        internal bool Ready(bool endOfFrame)
        {
            if (m_Done) return false;
            switch (m_Waiting)
            {
                case null: return !endOfFrame;
                case WaitForEndOfFrame _: return endOfFrame;
                case WaitForSeconds _: return !endOfFrame && Time.timeAsDouble >= m_ResumeTime - 1e-6;
                case Coroutine other: return !endOfFrame && other.m_Done;
                case CustomYieldInstruction custom: return !endOfFrame && !custom.keepWaiting;
                case AsyncOperation op: return !endOfFrame && op.isDone;
                default: return !endOfFrame;
            }
        }

        /// <summary>Runs the coroutine on to its next yield.</summary>
        internal void Step()
        {
            while (!m_Done && m_Stack.Count > 0)
            {
                IEnumerator top = m_Stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Stop();
                    return;
                }
                if (m_Done) return;
                if (!more)
                {
                    m_Stack.Pop();
                    m_Waiting = null;
                    if (m_Stack.Count == 0) break;
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested)
                {
                    m_Stack.Push(nested);
                    continue;
                }
                m_Waiting = current;
                if (current is WaitForSeconds w) m_ResumeTime = Time.timeAsDouble + w.m_Seconds;
                if (current is Coroutine other && other.m_Done) continue;
                return;
            }
            if (!m_Done) Stop();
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

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }

    /// <summary>
    /// Unity's AsyncOperation also reports progress, priority and allowSceneActivation and raises a
    /// completed event, but this stub has only isDone, which turns true when Complete is called.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }

        internal void Complete()
        {
            isDone = true;
        }
    }
}
