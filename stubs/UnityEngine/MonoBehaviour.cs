// Stands in for the engine's UnityEngine.MonoBehaviour (scripts the frame loop sends messages to, with coroutines and Invoke).
using System;
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool m_awoken;
        internal bool m_started;
        internal bool m_enable_called;


        public static void print(object message) { Debug.Log(message); }

        #region Coroutines
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            return FrameLoop.StartCoroutine(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            IEnumerator routine = FrameLoop.CallCoroutineMethod(this, methodName, value);
            if (routine == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return FrameLoop.StartCoroutine(this, routine, methodName);
        }

        public void StopCoroutine(IEnumerator routine) { FrameLoop.StopCoroutines(this, routine, null, null); }
        public void StopCoroutine(Coroutine routine) { FrameLoop.StopCoroutines(this, null, routine, null); }
        public void StopCoroutine(string methodName) { FrameLoop.StopCoroutines(this, null, null, methodName); }
        public void StopAllCoroutines() { FrameLoop.StopAllCoroutines(this); }
        #endregion

        #region Invoke
        public void Invoke(string methodName, float time) { FrameLoop.AddInvoke(this, methodName, time, -1f); }
        #endregion
    }
}
