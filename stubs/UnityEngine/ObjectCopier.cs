// Stand-in only: Object.Instantiate's copy of an object tree (serialized fields copied, references inside the tree remapped).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class ObjectCopier
    {
        private const BindingFlags FIELD_FLAGS = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static Object Instantiate(Object _original, Transform _parent, bool _world_stays, Vector3? _position, Quaternion? _rotation)
        {
            if (Object.is_null(_original)) throw new ArgumentException("The Object you want to instantiate is null.");
            Component component = _original as Component;
            GameObject source = _original as GameObject;
            if (component != null) source = component.gameObject;
            if (source == null)
            {
                // Non-GameObject objects get a memberwise copy, so reference-type fields such as
                // lists and arrays stay shared with the original. Unity's Instantiate instead
                // copies their serialized data into new instances.
                Object copy = (Object)clone_plain(_original);
                copy.m_instance_id = Object.next_instance_id();
                copy.m_destroy_pending = false;
                copy.name = _original.name + "(Clone)";
                return copy;
            }

            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root = copy_tree(source, map, pairs);
            root.name = source.name + "(Clone)";
            foreach (KeyValuePair<Component, Component> pair in pairs)
            {
                copy_fields(pair.Key, pair.Value, map);
                if (pair.Key is Animation) ((Animation)pair.Value).copy_clips_from((Animation)pair.Key);
            }

            // Place before activating so Awake sees the final position and parent.
            root.m_active_self = false;
            if (_parent != null) root.transform.SetParent(_parent, _position.HasValue || _world_stays);
            if (_position.HasValue) root.transform.position = _position.Value;
            if (_rotation.HasValue) root.transform.rotation = _rotation.Value;
            if (source.m_active_self) root.SetActive(true);

            return component != null ? (Object)map[component] : root;
        }

        private static GameObject copy_tree(GameObject _source, Dictionary<object, object> _map, List<KeyValuePair<Component, Component>> _pairs)
        {
            GameObject go = new GameObject(_source.name);
            go.m_active_self = false;
            go.layer = _source.layer;
            go.tag = _source.tag;
            _map[_source] = go;
            Transform src_t = _source.transform;
            if (src_t is RectTransform) go.AddComponent<RectTransform>();
            Transform t = go.transform;
            if (t is RectTransform) ((RectTransform)t).copy_layout_from(src_t);
            else t.m_local_position = src_t.m_local_position;
            t.m_local_rotation = src_t.m_local_rotation;
            t.m_local_scale = src_t.m_local_scale;
            _map[src_t] = t;
            foreach (Component c in _source.m_components)
            {
                if (Object.is_null(c) || c is Transform) continue;
                Component copy = FrameLoop.CreateComponent(c.GetType(), go);
                go.m_components.Add(copy);
                if (copy is MonoBehaviour) FrameLoop.RegisterBehaviour((MonoBehaviour)copy);
                Behaviour b = copy as Behaviour;
                if (b != null) b.m_enabled = ((Behaviour)c).m_enabled;
                _map[c] = copy;
                _pairs.Add(new KeyValuePair<Component, Component>(c, copy));
            }
            foreach (Transform child in src_t.m_children)
            {
                GameObject child_copy = copy_tree(child.gameObject, _map, _pairs);
                child_copy.m_active_self = child.gameObject.m_active_self;
                Transform ct = child_copy.transform;
                ct.m_parent = t;
                t.m_children.Add(ct);
            }
            return go;
        }

        private static void copy_fields(Component _from, Component _to, Dictionary<object, object> _map)
        {
            for (Type type = _from.GetType(); type != null && type != typeof(MonoBehaviour) && type != typeof(Behaviour) && type != typeof(Component); type = type.BaseType)
            {
                bool engine_type = type.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in type.GetFields(FIELD_FLAGS))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (!engine_type && ((!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) || !is_serializable(f.FieldType))) continue;
                    f.SetValue(_to, copy_value(f.GetValue(_from), _map, 0));
                }
            }
        }

        private static object copy_value(object _value, Dictionary<object, object> _map, int _depth)
        {
            if (_value == null) return null;
            Object obj = _value as Object;
            if (obj != null)
            {
                object mapped;
                return _map.TryGetValue(obj, out mapped) ? mapped : obj;
            }
            Type type = _value.GetType();
            if (type.IsPrimitive || type.IsEnum || _value is string || _depth > 16) return _value;
            // UnityEvent fields get a fresh, empty instance, so the copy loses the persistent
            // listeners set up on the original. Unity's Instantiate carries serialized persistent
            // listeners over to the copy.
            if (_value is Events.UnityEventBase) return Activator.CreateInstance(type, true);
            Array array = _value as Array;
            if (array != null)
            {
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(copy_value(array.GetValue(i), _map, _depth + 1), i);
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)_value) list.Add(copy_value(item, _map, _depth + 1));
                return list;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false) && !type.IsValueType && !(_value is Delegate))
            {
                object copy = clone_plain(_value);
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(FIELD_FLAGS))
                    {
                        if (!f.IsInitOnly) f.SetValue(copy, copy_value(f.GetValue(_value), _map, _depth + 1));
                    }
                }
                return copy;
            }
            return _value;
        }

        /// <summary>The kinds of field the engine serializes: others keep the value the new object starts with.</summary>
        private static bool is_serializable(Type _type)
        {
            if (_type.IsPrimitive || _type.IsEnum || _type == typeof(string)) return true;
            if (typeof(Object).IsAssignableFrom(_type)) return true;
            if (_type.IsArray) return _type.GetArrayRank() == 1 && is_serializable(_type.GetElementType());
            if (_type.IsGenericType && _type.GetGenericTypeDefinition() == typeof(List<>)) return is_serializable(_type.GetGenericArguments()[0]);
            if (_type.Assembly == typeof(Object).Assembly && _type.IsValueType) return true;
            if (_type.IsInterface || _type.IsAbstract || typeof(Delegate).IsAssignableFrom(_type)) return false;
            if (_type.Assembly == typeof(object).Assembly) return false;
            return _type.IsDefined(typeof(SerializableAttribute), false);
        }

        private static readonly MethodInfo s_memberwise_clone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        private static object clone_plain(object _value) { return s_memberwise_clone.Invoke(_value, null); }
    }
}
