// Stands in for the engine's Java bridge (AndroidJavaObject, AndroidJavaClass, AndroidJavaRunnable): there is no Java VM on this platform, so making a bridge object fails.
using System;

namespace UnityEngine
{
    public delegate void AndroidJavaRunnable();

    public class AndroidJavaObject : IDisposable
    {
        protected AndroidJavaObject()
        {
            throw new PlatformNotSupportedException("AndroidJavaObject: no Java VM on this platform.");
        }

        public void Call(string methodName, params object[] args) { }
        public T Call<T>(string methodName, params object[] args) { return default(T); }
        public T GetStatic<T>(string fieldName) { return default(T); }
        public T CallStatic<T>(string methodName, params object[] args) { return default(T); }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { }
    }
}
