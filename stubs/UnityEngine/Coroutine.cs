// Stands in for the engine's coroutine types: YieldInstruction, Coroutine, WaitForSeconds, WaitForEndOfFrame, WaitForFixedUpdate, CustomYieldInstruction, WaitUntil, WaitWhile, AsyncOperation.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    /// <summary>A running coroutine: a stack of enumerators the frame loop steps.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_owner;
        internal IEnumerator m_routine;
        internal string m_method_name;
        internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        internal bool m_done;
        internal bool m_failed;
        internal object m_wait;
        internal int m_resume_frame;
        internal float m_resume_time;

        internal Coroutine() { }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_seconds;

        public WaitForSeconds(float seconds) { m_seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current { get { return null; } }

        public bool MoveNext() { return keepWaiting; }

        public virtual void Reset() { }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        private readonly Func<bool> m_predicate;

        public WaitUntil(Func<bool> predicate) { m_predicate = predicate; }

        public override bool keepWaiting { get { return !m_predicate(); } }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        private readonly Func<bool> m_predicate;

        public WaitWhile(Func<bool> predicate) { m_predicate = predicate; }

        public override bool keepWaiting { get { return m_predicate(); } }
    }

    public sealed class WaitForSecondsRealtime : CustomYieldInstruction
    {
        private readonly float m_wait_until;

        public WaitForSecondsRealtime(float time) { m_wait_until = Time.realtimeSinceStartup + time; }

        public override bool keepWaiting { get { return Time.realtimeSinceStartup < m_wait_until; } }
    }

    /// <summary>An operation that finishes over frames; a coroutine yielding it resumes once it is done.</summary>
    public class AsyncOperation : YieldInstruction
    {
        private bool m_is_done;
        private float m_progress;

        public bool isDone { get { return m_is_done; } }
        public float progress { get { return m_is_done ? 1f : m_progress; } }
        public int priority { get; set; }

        public event Action<AsyncOperation> completed
        {
            add
            {
                if (m_is_done) value(this);
                else m_completed += value;
            }
            remove { m_completed -= value; }
        }

        private Action<AsyncOperation> m_completed;

        internal void report_progress(float _progress) { m_progress = _progress; }

        internal void complete()
        {
            if (m_is_done) return;
            m_is_done = true;
            m_progress = 1f;
            Action<AsyncOperation> handler = m_completed;
            m_completed = null;
            if (handler != null) handler(this);
        }
    }
}
