// Stands in for the engine's UnityEngine.Object (base of every engine object; destroyed objects compare equal to null).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        private static int s_next_instance_id;

        internal bool m_destroyed;
        internal bool m_destroy_pending;
        internal int m_instance_id;
        private string m_name;

        public Object()
        {
            m_instance_id = next_instance_id();
        }

        internal static int next_instance_id() { return System.Threading.Interlocked.Increment(ref s_next_instance_id); }

        /// <summary>A component answers with its game object's name, as in the engine.</summary>
        public string name
        {
            get
            {
                Component c = this as Component;
                if (c != null && (object)c.m_game_object != null) return c.m_game_object.name;
                return m_name ?? string.Empty;
            }
            set
            {
                Component c = this as Component;
                if (c != null && (object)c.m_game_object != null) c.m_game_object.name = value;
                else m_name = value;
            }
        }



        public override int GetHashCode() { return m_instance_id; }

        public override bool Equals(object other)
        {
            Object obj = other as Object;
            if (obj == null && other != null && !(other is Object)) return false;
            return compare(this, obj);
        }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static bool operator ==(Object x, Object y) { return compare(x, y); }
        public static bool operator !=(Object x, Object y) { return !compare(x, y); }
        public static implicit operator bool(Object exists) { return !is_null(exists); }

        internal static bool is_null(Object _obj) { return (object)_obj == null || _obj.m_destroyed; }

        private static bool compare(Object _x, Object _y)
        {
            bool x_null = is_null(_x);
            bool y_null = is_null(_y);
            if (x_null || y_null) return x_null && y_null;
            return ReferenceEquals(_x, _y);
        }

        #region Destroy
        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        public static void Destroy(Object obj, float t)
        {
            if (is_null(obj)) return;
            FrameLoop.ScheduleDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }

        /// <summary>
        /// allowDestroyingAssets is ignored, so any object is destroyed, while Unity refuses to
        /// destroy an asset unless it is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            if (is_null(obj)) return;
            FrameLoop.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            if (is_null(target)) return;
            GameObject go = target as GameObject;
            if (go == null && target is Component) go = ((Component)target).gameObject;
            if (go == null) return;
            // The root of a child's hierarchy is marked here, while Unity accepts only root
            // GameObjects or their components and warns on a child.
            go.transform.root.gameObject.m_dont_destroy_on_load = true;
        }
        #endregion

        #region Instantiate
        public static Object Instantiate(Object original)
        {
            return ObjectCopier.Instantiate(original, null, false, null, null);
        }

        public static Object Instantiate(Object original, Transform parent)
        {
            return ObjectCopier.Instantiate(original, parent, false, null, null);
        }

        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace)
        {
            return ObjectCopier.Instantiate(original, parent, instantiateInWorldSpace, null, null);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return ObjectCopier.Instantiate(original, null, true, position, rotation);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
        {
            return ObjectCopier.Instantiate(original, parent, true, position, rotation);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)ObjectCopier.Instantiate(original, null, false, null, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)ObjectCopier.Instantiate(original, parent, false, null, null);
        }

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            return (T)ObjectCopier.Instantiate(original, parent, worldPositionStays, null, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)ObjectCopier.Instantiate(original, null, true, position, rotation);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return (T)ObjectCopier.Instantiate(original, parent, true, position, rotation);
        }
        #endregion

        #region Find
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

        public static Object FindObjectOfType(Type type)
        {
            foreach (Object obj in FrameLoop.FindLive(type, true)) return obj;
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> result = new List<T>();
            foreach (Object obj in FrameLoop.FindLive(typeof(T), false)) result.Add((T)obj);
            return result.ToArray();
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            return new List<Object>(FrameLoop.FindLive(type, false)).ToArray();
        }
        #endregion
    }

}
