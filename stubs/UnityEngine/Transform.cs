// Stands in for the engine's UnityEngine.Transform (parent/child tree with local and world position, rotation and scale).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform m_parent;
        internal readonly List<Transform> m_children = new List<Transform>();
        internal Vector3 m_local_position = Vector3.zero;
        internal Quaternion m_local_rotation = Quaternion.identity;
        internal Vector3 m_local_scale = Vector3.one;

        #region Local values
        public Vector3 localPosition
        {
            get { return get_local_position(); }
            set { set_local_position(value); }
        }

        internal virtual Vector3 get_local_position() { return m_local_position; }
        internal virtual void set_local_position(Vector3 _value) { m_local_position = _value; }

        public Quaternion localRotation
        {
            get { return m_local_rotation; }
            set { m_local_rotation = Quaternion.Normalize(value); }
        }

        public Vector3 localScale
        {
            get { return m_local_scale; }
            set { m_local_scale = value; }
        }
        #endregion

        #region World values
        public Vector3 position
        {
            get { return m_parent == null ? localPosition : m_parent.TransformPoint(localPosition); }
            set { localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return m_parent == null ? m_local_rotation : m_parent.rotation * m_local_rotation; }
            set { localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 lossyScale
        {
            get { return m_parent == null ? m_local_scale : Vector3.Scale(m_parent.lossyScale, m_local_scale); }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
            set { rotation = Quaternion.LookRotation(value); }
        }

        public Vector3 up
        {
            get { return rotation * Vector3.up; }
            set { rotation = Quaternion.FromToRotation(Vector3.up, value); }
        }

        public Vector3 right
        {
            get { return rotation * Vector3.right; }
            set { rotation = Quaternion.FromToRotation(Vector3.right, value); }
        }

        public Matrix4x4 localToWorldMatrix
        {
            get
            {
                Matrix4x4 local = Matrix4x4.TRS(localPosition, m_local_rotation, m_local_scale);
                return m_parent == null ? local : m_parent.localToWorldMatrix * local;
            }
        }


        #endregion

        #region Space conversion
        public Vector3 TransformPoint(Vector3 position)
        {
            Vector3 p = localPosition + m_local_rotation * Vector3.Scale(m_local_scale, position);
            return m_parent == null ? p : m_parent.TransformPoint(p);
        }

        public Vector3 TransformPoint(float x, float y, float z) { return TransformPoint(new Vector3(x, y, z)); }

        public Vector3 InverseTransformPoint(Vector3 position)
        {
            Vector3 p = m_parent == null ? position : m_parent.InverseTransformPoint(position);
            p = Quaternion.Inverse(m_local_rotation) * (p - localPosition);
            return new Vector3(div(p.x, m_local_scale.x), div(p.y, m_local_scale.y), div(p.z, m_local_scale.z));
        }

        public Vector3 InverseTransformPoint(float x, float y, float z) { return InverseTransformPoint(new Vector3(x, y, z)); }


        private static float div(float _a, float _b) { return _b == 0f ? 0f : _a / _b; }
        #endregion

        #region Movement


        public void Rotate(Vector3 eulers) { Rotate(eulers, Space.Self); }

        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            Quaternion q = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self) localRotation = m_local_rotation * q;
            else rotation = q * rotation;
        }

        public void Rotate(float xAngle, float yAngle, float zAngle) { Rotate(new Vector3(xAngle, yAngle, zAngle), Space.Self); }
        public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo) { Rotate(new Vector3(xAngle, yAngle, zAngle), relativeTo); }

        public void Rotate(Vector3 axis, float angle) { Rotate(axis, angle, Space.Self); }

        public void Rotate(Vector3 axis, float angle, Space relativeTo)
        {
            if (relativeTo == Space.Self) localRotation = m_local_rotation * Quaternion.AngleAxis(angle, axis);
            else rotation = Quaternion.AngleAxis(angle, axis) * rotation;
        }

        public void LookAt(Transform target) { LookAt(target.position, Vector3.up); }
        public void LookAt(Transform target, Vector3 worldUp) { LookAt(target.position, worldUp); }
        public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }

        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 dir = worldPosition - position;
            if (dir.sqrMagnitude > 0f) rotation = Quaternion.LookRotation(dir, worldUp);
        }
        #endregion

        #region Hierarchy
        public Transform parent
        {
            get { return m_parent; }
            set { SetParent(value, true); }
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t.m_parent != null) t = t.m_parent;
                return t;
            }
        }

        public int childCount { get { return m_children.Count; } }

        public void SetParent(Transform parent) { SetParent(parent, true); }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (parent == m_parent) return;
            for (Transform t = parent; t != null; t = t.m_parent)
            {
                if (t == this)
                {
                    Debug.LogError("Cannot set the parent of " + name + " to a child of itself.");
                    return;
                }
            }
            Vector3 world_position = position;
            Quaternion world_rotation = rotation;
            Vector3 world_scale = lossyScale;
            FrameLoop.ChangeHierarchy(this, () =>
            {
                if (m_parent != null) m_parent.m_children.Remove(this);
                m_parent = parent;
                if (parent != null) parent.m_children.Add(this);
            });
            if (worldPositionStays)
            {
                rotation = world_rotation;
                Vector3 parent_scale = parent == null ? Vector3.one : parent.lossyScale;
                m_local_scale = new Vector3(div(world_scale.x, parent_scale.x), div(world_scale.y, parent_scale.y), div(world_scale.z, parent_scale.z));
                position = world_position;
            }
        }

        public Transform GetChild(int index)
        {
            if (index < 0 || index >= m_children.Count) throw new UnityException("Transform child out of bounds");
            return m_children[index];
        }

        public Transform Find(string n) { return find_path(n, false); }

        public Transform FindChild(string n) { return Find(n); }

        internal Transform find_path(string _path, bool _include_self)
        {
            string[] parts = _path.Split('/');
            Transform current = this;
            int start = 0;
            if (_include_self)
            {
                if (parts[0] != name) return null;
                start = 1;
            }
            for (int i = start; i < parts.Length && current != null; i++)
            {
                Transform next = null;
                foreach (Transform child in current.m_children)
                {
                    if (!is_null(child) && child.name == parts[i])
                    {
                        next = child;
                        break;
                    }
                }
                current = next;
            }
            return current;
        }


        public void SetSiblingIndex(int index)
        {
            // In Unity, a root transform is reordered among the scene's root objects, but this
            // stub does nothing when there is no parent.
            if (m_parent == null) return;
            List<Transform> list = m_parent.m_children;
            list.Remove(this);
            list.Insert(Mathf.Clamp(index, 0, list.Count), this);
        }

        public void SetAsFirstSibling() { SetSiblingIndex(0); }
        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

        public IEnumerator GetEnumerator() { return m_children.ToArray().GetEnumerator(); }
        #endregion
    }

    public enum Space
    {
        World = 0,
        Self = 1
    }
}
