// Stands in for the engine's UnityEngine.Component and Behaviour (parts attached to a GameObject).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_game_object;

        public Component()
        {
            m_game_object = FrameLoop.ConstructingOwner;
        }

        public GameObject gameObject { get { return m_game_object; } }
        public Transform transform { get { return m_game_object != null ? m_game_object.transform : null; } }

        public string tag
        {
            get { return m_game_object.tag; }
            set { m_game_object.tag = value; }
        }

        public T GetComponent<T>() { return m_game_object.GetComponent<T>(); }
        public Component GetComponent(Type type) { return m_game_object.GetComponent(type); }
        public Component GetComponent(string type) { return m_game_object.GetComponent(type); }
        public T GetComponentInChildren<T>() { return m_game_object.GetComponentInChildren<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive) { return m_game_object.GetComponentInChildren<T>(includeInactive); }
        public Component GetComponentInChildren(Type type) { return m_game_object.GetComponentInChildren(type); }
        public T[] GetComponentsInChildren<T>() { return m_game_object.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_game_object.GetComponentsInChildren<T>(includeInactive); }
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> result) { m_game_object.GetComponentsInChildren(includeInactive, result); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { return m_game_object.GetComponentsInChildren(type, includeInactive); }

    }

    public class Behaviour : Component
    {
        internal bool m_enabled = true;

        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value) return;
                m_enabled = value;
                FrameLoop.EnabledChanged(this);
            }
        }

        public bool isActiveAndEnabled
        {
            get { return m_enabled && m_game_object != null && m_game_object.activeInHierarchy; }
        }
    }
}
