// Stands in for the engine's UnityEngine.UI layout, scroll and effect parts (ScrollRect, layout groups, LayoutElement, ContentSizeFitter, GraphicRaycaster, BaseMeshEffect, Shadow, Outline): state holders; no layout pass runs and nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        private Vector2 m_drag_start_pointer;
        private Vector2 m_drag_start_content;
        private bool m_dragging;

        public RectTransform content { get; set; }
        public RectTransform viewport { get; set; }
        public bool horizontal { get; set; } = true;
        public bool vertical { get; set; } = true;
        public bool inertia { get; set; } = true;
        /// <summary>
        /// In this stub velocity changes only when set directly or by StopMovement, and inertia is
        /// stored but never read; Unity's ScrollRect recomputes velocity each frame from the
        /// content's movement and, with inertia on, keeps the content gliding while that velocity
        /// decays.
        /// </summary>
        public Vector2 velocity { get; set; }

        public void StopMovement() { velocity = Vector2.zero; }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || content == null) return;
            m_drag_start_pointer = eventData.position;
            m_drag_start_content = content.anchoredPosition;
            m_dragging = true;
        }

        /// <summary>Moves the content with the pointer along the allowed axes.</summary>
        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!m_dragging || eventData.button != PointerEventData.InputButton.Left || !IsActive() || content == null) return;
            // The raw screen-space pointer delta is added to the content's start position with no
            // bounds at all, unlike Unity, which first converts the pointer into the viewport's
            // local space and then clamps or rubber-bands the content against its bounds according
            // to its movement type.
            Vector2 delta = eventData.position - m_drag_start_pointer;
            Vector2 position = m_drag_start_content + delta;
            if (!horizontal) position.x = content.anchoredPosition.x;
            if (!vertical) position.y = content.anchoredPosition.y;
            content.anchoredPosition = position;
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            m_dragging = false;
        }
    }

    public abstract class LayoutGroup : UIBehaviour
    {
        public RectOffset padding { get; set; } = new RectOffset();
    }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        public float spacing { get; set; }
    }

    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
    }

    public class LayoutElement : UIBehaviour
    {
        public float preferredWidth { get; set; } = -1f;
        public float preferredHeight { get; set; } = -1f;
    }

    public class ContentSizeFitter : UIBehaviour
    {
        public enum FitMode
        {
            Unconstrained = 0,
            MinSize = 1,
            PreferredSize = 2
        }

        public FitMode horizontalFit { get; set; }
        public FitMode verticalFit { get; set; }
    }


    public class GraphicRaycaster : BaseRaycaster
    {
    }

    public class RectOffset
    {
        public RectOffset() { }

        public RectOffset(int left, int right, int top, int bottom)
        {
            this.left = left;
            this.right = right;
            this.top = top;
            this.bottom = bottom;
        }

        public int left { get; set; }
        public int right { get; set; }
        public int top { get; set; }
        public int bottom { get; set; }
        public int horizontal { get { return left + right; } }
        public int vertical { get { return top + bottom; } }
    }

    [ExecuteInEditMode]
    public abstract class BaseMeshEffect : UIBehaviour
    {
        protected BaseMeshEffect() { }

        protected Graphic graphic { get { return GetComponent<Graphic>(); } }

        public abstract void ModifyMesh(VertexHelper vh);
    }

    public class Shadow : BaseMeshEffect
    {
        private Color m_EffectColor = new Color(0f, 0f, 0f, 0.5f);
        private Vector2 m_EffectDistance = new Vector2(1f, -1f);

        protected Shadow() { }

        public Color effectColor { get { return m_EffectColor; } set { m_EffectColor = value; } }
        /// <summary>
        /// The value is stored exactly as given here, whereas Unity's Shadow clamps each component
        /// to plus or minus 600 and marks the graphic's vertices dirty when it changes.
        /// </summary>
        public Vector2 effectDistance { get { return m_EffectDistance; } set { m_EffectDistance = value; } }
        public bool useGraphicAlpha { get; set; } = true;

        /// <summary>Adds a copy of each vertex in [start, end) offset by (x, y) in the effect colour, placed before the originals.</summary>
        protected void ApplyShadow(List<UIVertex> verts, Color32 color, int start, int end, float x, float y)
        {
            int needed = verts.Count + end - start;
            if (verts.Capacity < needed) verts.Capacity = needed;
            for (int i = start; i < end; ++i)
            {
                UIVertex vt = verts[i];
                verts.Add(vt);
                Vector3 v = vt.position;
                v.x += x;
                v.y += y;
                vt.position = v;
                Color32 new_color = color;
                if (useGraphicAlpha) new_color.a = (byte)((new_color.a * verts[i].color.a) / 255);
                vt.color = new_color;
                verts[i] = vt;
            }
        }

        public override void ModifyMesh(VertexHelper vh)
        {
            if (!IsActive()) return;
            List<UIVertex> output = new List<UIVertex>();
            vh.GetUIVertexStream(output);
            ApplyShadow(output, effectColor, 0, output.Count, effectDistance.x, effectDistance.y);
            vh.Clear();
            vh.AddUIVertexTriangleStream(output);
        }
    }

    public class Outline : Shadow
    {
        protected Outline() { }

        public override void ModifyMesh(VertexHelper vh)
        {
            if (!IsActive()) return;
            List<UIVertex> verts = new List<UIVertex>();
            vh.GetUIVertexStream(verts);
            int count = verts.Count;
            ApplyShadow(verts, effectColor, 0, count, effectDistance.x, effectDistance.y);
            ApplyShadow(verts, effectColor, count, count * 2, effectDistance.x, -effectDistance.y);
            ApplyShadow(verts, effectColor, count * 2, count * 3, -effectDistance.x, effectDistance.y);
            ApplyShadow(verts, effectColor, count * 3, count * 4, -effectDistance.x, -effectDistance.y);
            vh.Clear();
            vh.AddUIVertexTriangleStream(verts);
        }
    }
}
