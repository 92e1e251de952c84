// Stands in for the engine's UnityEngine.Events (UnityEvent and UnityAction): a list of listeners invoked in order.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

    [Serializable]
    public abstract class UnityEventBase
    {
        internal readonly List<Delegate> m_listeners = new List<Delegate>();


        internal void add(Delegate _call) { if (_call != null) m_listeners.Add(_call); }
        internal void remove(Delegate _call) { m_listeners.Remove(_call); }

        /// <summary>Calls each listener in the order added.</summary>
        internal void invoke(Action<Delegate> _call)
        {
            foreach (Delegate listener in m_listeners.ToArray()) _call(listener);
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { add(call); }
        public void RemoveListener(UnityAction call) { remove(call); }
        public void Invoke() { invoke(d => ((UnityAction)d)()); }
    }

    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { add(call); }
        public void RemoveListener(UnityAction<T0> call) { remove(call); }
        public void Invoke(T0 arg0) { invoke(d => ((UnityAction<T0>)d)(arg0)); }
    }

    [Serializable]
    public abstract class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) { add(call); }
        public void RemoveListener(UnityAction<T0, T1> call) { remove(call); }
        public void Invoke(T0 arg0, T1 arg1) { invoke(d => ((UnityAction<T0, T1>)d)(arg0, arg1)); }
    }
}
