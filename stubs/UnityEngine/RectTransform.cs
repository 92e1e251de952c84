// Stands in for the engine's UnityEngine.RectTransform (a transform with anchors, pivot and size for UI).
using System;

namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        public enum Axis
        {
            Horizontal = 0,
            Vertical = 1
        }


        private Vector2 m_anchor_min = new Vector2(0.5f, 0.5f);
        private Vector2 m_anchor_max = new Vector2(0.5f, 0.5f);
        private Vector2 m_anchored_position = Vector2.zero;
        private Vector2 m_size_delta = new Vector2(100f, 100f);
        private Vector2 m_pivot = new Vector2(0.5f, 0.5f);
        private float m_local_z;

        public Vector2 anchorMin { get { return m_anchor_min; } set { m_anchor_min = value; } }
        public Vector2 anchorMax { get { return m_anchor_max; } set { m_anchor_max = value; } }
        public Vector2 anchoredPosition { get { return m_anchored_position; } set { m_anchored_position = value; } }
        public Vector2 sizeDelta { get { return m_size_delta; } set { m_size_delta = value; } }
        public Vector2 pivot { get { return m_pivot; } set { m_pivot = value; } }

        /// <summary>The rectangle in local space: size from the anchors in the parent and sizeDelta, placed by the pivot.</summary>
        public Rect rect
        {
            get
            {
                Vector2 size = get_size();
                return new Rect(-m_pivot.x * size.x, -m_pivot.y * size.y, size.x, size.y);
            }
        }

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            int i = (int)axis;
            Vector2 parent_size = get_parent_size();
            Vector2 delta = m_size_delta;
            delta[i] = size - parent_size[i] * (m_anchor_max[i] - m_anchor_min[i]);
            m_size_delta = delta;
        }

        /// <summary>The local position follows from the anchored position and the anchor point in the parent's rectangle.</summary>
        internal override Vector3 get_local_position()
        {
            Vector2 anchor = get_anchor_reference();
            return new Vector3(anchor.x + m_anchored_position.x, anchor.y + m_anchored_position.y, m_local_z);
        }

        internal override void set_local_position(Vector3 _value)
        {
            Vector2 anchor = get_anchor_reference();
            m_anchored_position = new Vector2(_value.x - anchor.x, _value.y - anchor.y);
            m_local_z = _value.z;
        }

        internal void copy_layout_from(Transform _source)
        {
            RectTransform rt = _source as RectTransform;
            if (rt == null)
            {
                set_local_position(_source.m_local_position);
                return;
            }
            m_anchor_min = rt.m_anchor_min;
            m_anchor_max = rt.m_anchor_max;
            m_anchored_position = rt.m_anchored_position;
            m_size_delta = rt.m_size_delta;
            m_pivot = rt.m_pivot;
            m_local_z = rt.m_local_z;
        }

        private Vector2 get_size()
        {
            Vector2 parent_size = get_parent_size();
            return m_size_delta + Vector2.Scale(m_anchor_max - m_anchor_min, parent_size);
        }

        private Vector2 get_parent_size()
        {
            RectTransform parent_rt = parent as RectTransform;
            if (parent_rt == null) return Vector2.zero;
            return parent_rt.get_size();
        }

        private Vector2 get_anchor_reference()
        {
            RectTransform parent_rt = parent as RectTransform;
            if (parent_rt == null) return Vector2.zero;
            Rect parent_rect = parent_rt.rect;
            Vector2 anchor = Vector2.Lerp(m_anchor_min, m_anchor_max, 0f) + Vector2.Scale(m_anchor_max - m_anchor_min, m_pivot);
            return parent_rect.min + Vector2.Scale(parent_rect.size, anchor);
        }
    }
}
