// Stands in for the engine's UnityEngine.MaterialPropertyBlock (named shader values kept in a table; nothing is drawn).
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class MaterialPropertyBlock
    {
        private static readonly Dictionary<string, int> s_ids = new Dictionary<string, int>();
        private readonly Dictionary<int, object> m_values = new Dictionary<int, object>();

        /// <summary>
        /// Ids count from 1 in first-use order here; Unity assigns its own through
        /// Shader.PropertyToID.
        /// </summary>
        internal static int property_id(string _name)
        {
            lock (s_ids)
            {
                int id;
                if (!s_ids.TryGetValue(_name, out id))
                {
                    id = s_ids.Count + 1;
                    s_ids[_name] = id;
                }
                return id;
            }
        }

        public bool isEmpty { get { return m_values.Count == 0; } }

        public void Clear() { m_values.Clear(); }

        public void SetColor(string name, Color value) { m_values[property_id(name)] = value; }
        public void SetColor(int nameID, Color value) { m_values[nameID] = value; }
        public void SetFloat(string name, float value) { m_values[property_id(name)] = value; }
        public void SetFloat(int nameID, float value) { m_values[nameID] = value; }
        public void SetVector(string name, Vector4 value) { m_values[property_id(name)] = value; }
        public void SetVector(int nameID, Vector4 value) { m_values[nameID] = value; }

        public Color GetColor(string name) { return get<Color>(property_id(name)); }
        public Color GetColor(int nameID) { return get<Color>(nameID); }

        internal bool has(int _id) { return m_values.ContainsKey(_id); }

        internal void copy_from(MaterialPropertyBlock _other)
        {
            foreach (KeyValuePair<int, object> pair in _other.m_values) m_values[pair.Key] = pair.Value;
        }

        private T get<T>(int _id)
        {
            object value;
            return m_values.TryGetValue(_id, out value) && value is T ? (T)value : default(T);
        }
    }
}
