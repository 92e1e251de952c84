// Stands in for the engine's UnityEngine.GameObject (an object holding a transform and components).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal Transform m_transform;
        internal bool m_active_self = true;
        internal bool m_dont_destroy_on_load;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, new Type[0]) { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            m_transform = (Transform)FrameLoop.CreateComponent(typeof(Transform), this);
            m_components.Add(m_transform);
            FrameLoop.RegisterGameObject(this);
            foreach (Type type in components) AddComponent(type);
        }

        public Transform transform { get { return m_transform; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any value is accepted here. Unity logs an error for a layer outside the range 0 to 31.
        /// </summary>
        public int layer { get; set; }
        /// <summary>
        /// Any string is accepted as a tag here, unlike Unity, which throws for a tag that is not
        /// defined in the project's tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public bool activeSelf { get { return m_active_self; } }

        public bool activeInHierarchy
        {
            get
            {
                if (!m_active_self) return false;
                Transform parent = m_transform.parent;
                return parent == null || parent.gameObject.activeInHierarchy;
            }
        }

        /// <summary>
        /// Every object reports the active scene here, whatever scene it was created in and whether
        /// it is kept across loads. Unity returns the scene the object actually belongs to.
        /// </summary>
        public SceneManagement.Scene scene { get { return SceneManagement.SceneManager.GetActiveScene(); } }

        public void SetActive(bool value)
        {
            if (m_active_self == value) return;
            FrameLoop.ChangeHierarchy(m_transform, () => m_active_self = value);
        }

        /// <summary>
        /// This only compares strings. Unity also logs an error when the tag given is not defined.
        /// </summary>
        public bool CompareTag(string tag) { return this.tag == tag; }

        #region Components
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType)
        {
            return FrameLoop.AddComponent(this, componentType);
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_components)
            {
                if (!is_null(c) && type.IsInstanceOfType(c)) return c;
            }
            return null;
        }

        public Component GetComponent(string type)
        {
            foreach (Component c in m_components)
            {
                if (!is_null(c) && c.GetType().Name == type) return c;
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> result = new List<T>();
            collect(this, typeof(T), result);
            return result.ToArray();
        }

        public void GetComponents<T>(List<T> results)
        {
            results.Clear();
            collect(this, typeof(T), results);
        }

        public Component[] GetComponents(Type type)
        {
            List<Component> result = new List<Component>();
            collect(this, type, result);
            return result.ToArray();
        }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

        public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }

        public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }

        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return null;
            Component own = GetComponent(type);
            if (own != null) return own;
            foreach (Transform child in m_transform.m_children.ToArray())
            {
                Component found = child.gameObject.GetComponentInChildren(type, includeInactive);
                if (found != null) return found;
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> result = new List<T>();
            collect_children(this, typeof(T), includeInactive, result);
            return result.ToArray();
        }

        public void GetComponentsInChildren<T>(bool includeInactive, List<T> result)
        {
            result.Clear();
            collect_children(this, typeof(T), includeInactive, result);
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            List<Component> result = new List<Component>();
            collect_children(this, type, includeInactive, result);
            return result.ToArray();
        }

        public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }

        public Component GetComponentInParent(Type type)
        {
            for (Transform t = m_transform; t != null; t = t.parent)
            {
                if (!t.gameObject.activeInHierarchy) continue;
                Component c = t.gameObject.GetComponent(type);
                if (c != null) return c;
            }
            return null;
        }

        private static void collect<T>(GameObject _go, Type _type, List<T> _result)
        {
            foreach (Component c in _go.m_components)
            {
                if (!is_null(c) && _type.IsInstanceOfType(c)) _result.Add((T)(object)c);
            }
        }

        private static void collect_children<T>(GameObject _go, Type _type, bool _include_inactive, List<T> _result)
        {
            if (!_include_inactive && !_go.activeInHierarchy) return;
            collect(_go, _type, _result);
            foreach (Transform child in _go.m_transform.m_children.ToArray()) collect_children(child.gameObject, _type, _include_inactive, _result);
        }
        #endregion

        #region Find
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            string[] parts = name.Split('/');
            bool rooted = name.StartsWith("/");
            foreach (GameObject go in FrameLoop.LiveGameObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (name.IndexOf('/') < 0)
                {
                    if (go.name == name) return go;
                    continue;
                }
                if (rooted && go.transform.parent != null) continue;
                Transform found = go.transform.find_path(rooted ? name.Substring(1) : name, true);
                if (found != null && found.gameObject.activeInHierarchy) return found.gameObject;
            }
            return null;
        }

        #endregion
    }

}
