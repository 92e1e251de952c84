/*
 * A Shadow-based mesh effect that tints UI vertices toward gradationColor along the direction
 * given by angle. It then surrounds them with four offset copies in effectColor. ModifyMesh reads
 * the vertex stream, applies the gradient before the outline, and writes the result back as
 * triangles.
 */
using UnityEngine;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class OutlineAndGradation : Shadow
    {
        private const int OUTLINE_DRAW_NUM = 4;

        [SerializeField]
        public Color gradationColor = Color.white;
		[SerializeField]
		private float angle = 270f;
		private List<UIVertex> list_virt = new List<UIVertex>();

        protected OutlineAndGradation()
        { }

        public override void ModifyMesh(VertexHelper verts)
		{
			if (!IsActive()) return;

			list_virt.Clear();
			verts.GetUIVertexStream(list_virt);

			mofify_gradation(ref list_virt);
            modify_outline(ref list_virt);

			verts.Clear();
			verts.AddUIVertexTriangleStream(list_virt);
		}

		private void mofify_gradation(ref List<UIVertex> _list_virt)
		{
			if (_list_virt == null || _list_virt.Count == 0) return;

			float max = float.MinValue;
			float min = float.MaxValue;
			// Unit direction for angle. The default of 270 gives about (0, -1), so the projection
			// below is about -y.
			Vector2 culc = new Vector2(Mathf.Cos(Mathf.Deg2Rad * angle), Mathf.Sin(Mathf.Deg2Rad * angle));

			for (int i = 0; i < _list_virt.Count; i++)
			{
				UIVertex vt = _list_virt[i];
				float culc_pos = vt.position.x * culc.x + vt.position.y * culc.y;

				max = Mathf.Max(culc_pos, max);
				min = Mathf.Min(culc_pos, min);
			}

			// All vertices project to the same value, so the gradient has no span and the colors
			// are left as they are.
			if (max == min) return;

			Color gradation = gradationColor;
			// Gradient alpha is scaled by the first vertex's alpha. For example, a vertex alpha of
			// 128 about halves it.
			float alpha = _list_virt[0].color.a / 255f;
			gradation.a = gradation.a * alpha;

			for (int i = 0; i < _list_virt.Count; i++)
			{
				UIVertex vt = _list_virt[i];
				float culc_pos = vt.position.x * culc.x + vt.position.y * culc.y;
				// At 270 degrees the top vertex has the smallest projection and keeps its own
				// color (t = 0), while the bottom vertex becomes gradationColor (t = 1).
				float culc_inv = Mathf.InverseLerp(min, max, culc_pos);

				vt.color = Color32.Lerp(vt.color, gradation, culc_inv);
				_list_virt[i] = vt;
			}
		}

        private void modify_outline(ref List<UIVertex> _list_virt)
        {
            int start = 0, end = _list_virt.Count;

            for (int i = 0; i < OUTLINE_DRAW_NUM; ++i)
            {
                // For i = 0 to 3 the offsets are about (0, +y), (+x, 0), (0, -y) and (-x, 0) of
                // effectDistance.
                float add_x = Mathf.Sin(Mathf.PI * 2 * i / OUTLINE_DRAW_NUM) * effectDistance.x;
                float add_y = Mathf.Cos(Mathf.PI * 2 * i / OUTLINE_DRAW_NUM) * effectDistance.y;

                base.ApplyShadow(_list_virt, effectColor, start, _list_virt.Count, add_x, add_y);

                // Each pass works on the vertices added by the previous pass, so later passes
                // offset the newest block instead of the earlier copies.
                start = end;
                end = _list_virt.Count;
            }
        }
    }
}
