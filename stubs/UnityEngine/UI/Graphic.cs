// Stands in for the engine's UnityEngine.UI graphics (Graphic, MaskableGraphic, Text, Image, VertexHelper): they hold their state and draw nothing.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        private Color m_Color = Color.white;
        private Material m_Material;

        public virtual Color color { get { return m_Color; } set { m_Color = value; } }
        public virtual Material material { get { return m_Material; } set { m_Material = value; } }
        public virtual bool raycastTarget { get; set; } = true;
        public RectTransform rectTransform { get { return transform as RectTransform; } }

        public Canvas canvas { get { return gameObject.GetComponentInParent<Canvas>(); } }

        public virtual void SetNativeSize() { }

        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            vh.Clear();
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Text : MaskableGraphic
    {
        private string m_Text = string.Empty;

        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value ?? string.Empty; }
        }

        public Font font { get; set; }
        public int fontSize { get; set; } = 14;
        public TextAnchor alignment { get; set; }
        public float lineSpacing { get; set; } = 1f;
        public HorizontalWrapMode horizontalOverflow { get; set; }
        public VerticalWrapMode verticalOverflow { get; set; }

        /// <summary>No font metrics here: each character counts as one em (fontSize) wide, each line one line high.</summary>
        public virtual float preferredWidth
        {
            get
            {
                int longest = 0;
                foreach (string line in m_Text.Split('\n')) longest = Mathf.Max(longest, line.Length);
                return longest * fontSize;
            }
        }

        public virtual float preferredHeight
        {
            get { return m_Text.Length == 0 ? 0f : m_Text.Split('\n').Length * fontSize * lineSpacing; }
        }
    }


    public enum HorizontalWrapMode
    {
        Wrap = 0,
        Overflow = 1
    }

    public enum VerticalWrapMode
    {
        Truncate = 0,
        Overflow = 1
    }

    public class Image : MaskableGraphic
    {
        public enum Type
        {
            Simple = 0,
            Sliced = 1,
            Tiled = 2,
            Filled = 3
        }

        public enum FillMethod
        {
            Horizontal = 0,
            Vertical = 1,
            Radial90 = 2,
            Radial180 = 3,
            Radial360 = 4
        }

        private float m_FillAmount = 1f;

        public Sprite sprite { get; set; }
        public Type type { get; set; }
        public FillMethod fillMethod { get; set; }
        public int fillOrigin { get; set; }

        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp01(value); }
        }

        /// <summary>The sprite's size (nothing without a sprite).</summary>
        public virtual float preferredWidth { get { return sprite != null ? sprite.rect.width : 0f; } }
        /// <summary>
        /// Like preferredWidth, this uses the raw sprite rect, without Unity's division by
        /// pixelsPerUnit or its border handling for sliced and tiled images.
        /// </summary>
        public virtual float preferredHeight { get { return sprite != null ? sprite.rect.height : 0f; } }

        /// <summary>
        /// Unity divides the sprite size by pixelsPerUnit and marks the graphic dirty, but this
        /// stub copies the pixel size straight into sizeDelta.
        /// </summary>
        public override void SetNativeSize()
        {
            if (sprite == null) return;
            rectTransform.anchorMax = rectTransform.anchorMin;
            rectTransform.sizeDelta = sprite.rect.size;
        }
    }


    /// <summary>A mesh under construction: vertices and triangle indices.</summary>
    public class VertexHelper : System.IDisposable
    {
        private readonly List<UIVertex> m_verts = new List<UIVertex>();
        private readonly List<int> m_indices = new List<int>();


        public void Clear()
        {
            m_verts.Clear();
            m_indices.Clear();
        }




        /// <summary>The mesh as a triangle list: three vertices per triangle.</summary>
        public void GetUIVertexStream(List<UIVertex> stream)
        {
            stream.Clear();
            foreach (int i in m_indices) stream.Add(m_verts[i]);
        }

        public void AddUIVertexTriangleStream(List<UIVertex> verts)
        {
            int start = m_verts.Count;
            m_verts.AddRange(verts);
            for (int i = 0; i < verts.Count; i++) m_indices.Add(start + i);
        }

        public void Dispose() { Clear(); }
    }
}
