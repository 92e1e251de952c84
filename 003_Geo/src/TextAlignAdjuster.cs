/*
 * Shifts a UI Text's mesh down to absorb the spare space in fonts whose lineHeight differs from
 * their fontSize. ModifyMesh maps the vertical alignment to a factor (upper 0, middle 0.5, lower
 * 1), scales the spare height to the Text's size and rewrites every vertex lowered by that amount.
 * Upper alignment or a missing font leaves the mesh unchanged.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TextAlignAdjuster : BaseMeshEffect {
	public TextAlignAdjuster() : base() {}
	public override void ModifyMesh(VertexHelper vh)
	{
		if (!this.IsActive())
		{
			return;
		}
		Text text = GetComponent<Text>();
		if (null == text)
		{
			return;
		}
		if (!is_need_adjust(text))
		{
			return;
		}
		float align = calc_align(text.alignment);
		if (align == 0)
		{
			return;
		}
		Font font = text.font;
		if (null == font)
		{
			return;
		}
		// For example, lineHeight 40, font size 32, Text size 16 and middle alignment give
		// (40-32)*(16/32)*0.5 = 2 units down.
		float offset = calc_offset(font.lineHeight, font.fontSize, text.fontSize, align);
        List<UIVertex> verts = new List<UIVertex>();
		vh.GetUIVertexStream(verts);

		for(int v = 0; v < verts.Count; ++v)
		{
			UIVertex vert = verts[v];
			vert.position.y -= offset;
			verts[v] = vert;
		}

		// The stream holds triangle-list vertices, so it is rebuilt with
		// AddUIVertexTriangleStream.
		vh.Clear();
		vh.AddUIVertexTriangleStream(verts);
	}

	private bool is_need_adjust(Text _text)
	{
		Font font = _text.font;
		if (null == font)
		{
			return false;
		}

		if (font.fontSize == font.lineHeight)
		{
			return false;
		}

		return true;
	}

	private float calc_align(TextAnchor _text_anchor)
	{
		switch(_text_anchor)
		{
		case TextAnchor.UpperLeft:
		case TextAnchor.UpperCenter:
		case TextAnchor.UpperRight: return 0.0f;

		case TextAnchor.MiddleLeft:
		case TextAnchor.MiddleCenter:
		case TextAnchor.MiddleRight: return 0.5f;

		case TextAnchor.LowerLeft:
		case TextAnchor.LowerCenter:
		case TextAnchor.LowerRight: return 1.0f;

		default: return 0.0f;
		}
	}

	private float calc_offset(float _line_height, float _font_size, float _text_size, float _align)
	{
		return ((_line_height - _font_size) * (_text_size / _font_size)) * _align;
	}
}
