// Stand-in for Unity's Coroutine: a running IEnumerator stepped by the frame loop (EngineLoop).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal enum WaitKind { NextFrame, Seconds, FixedUpdate, EndOfFrame, Coroutine, AsyncOperation }

        internal readonly MonoBehaviour m_Owner;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal bool m_Done;
        internal WaitKind m_Kind;
        internal int m_WaitFrame;
        internal float m_WaitUntil;
        internal Coroutine m_WaitCoroutine;
        internal AsyncOperation m_WaitOperation;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner;
            m_Stack.Push(routine);
        }

        // Runs the routine up to its next yield and records what it waits for.
        internal void Advance()
        {
            while (!m_Done && m_Stack.Count > 0)
            {
                IEnumerator top = m_Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (System.Exception e)
                {
                    Debug.LogException(e);
                    EngineLoop.StopCoroutine(this);
                    return;
                }
                if (m_Done) return;
                if (!moved) { m_Stack.Pop(); continue; }

                object y = top.Current;
                m_WaitFrame = Time.frameCount;
                switch (y)
                {
                    case IEnumerator nested:
                        m_Stack.Push(nested);
                        continue;
                    case Coroutine other:
                        if (other.m_Done) continue;
                        m_Kind = WaitKind.Coroutine;
                        m_WaitCoroutine = other;
                        return;
                    case WaitForSeconds w:
                        m_Kind = WaitKind.Seconds;
                        m_WaitUntil = Time.time + w.m_Seconds;
                        return;
                    case WaitForFixedUpdate _:
                        m_Kind = WaitKind.FixedUpdate;
                        return;
                    case WaitForEndOfFrame _:
                        m_Kind = WaitKind.EndOfFrame;
                        return;
                    case AsyncOperation op:
                        m_Kind = WaitKind.AsyncOperation;
                        m_WaitOperation = op;
                        return;
                    default:
                        m_Kind = WaitKind.NextFrame;
                        return;
                }
            }
            if (!m_Done) EngineLoop.StopCoroutine(this);
        }

        // Whether the routine may go on in the after-Update phase of this frame.
        internal bool ReadyAfterUpdate()
        {
            switch (m_Kind)
            {
                case WaitKind.NextFrame: return Time.frameCount > m_WaitFrame;
                case WaitKind.Seconds: return Time.frameCount > m_WaitFrame && Time.time >= m_WaitUntil;
                case WaitKind.Coroutine: return m_WaitCoroutine.m_Done;
                case WaitKind.AsyncOperation: return m_WaitOperation.isDone;
                default: return false;
            }
        }
    }
}
