/*
 * Holds a caption, its value text and the color for that value.
 */
using UnityEngine;

public struct DetailHeaderAnchorParameter
{
	public string Caption;
	public string Value;
	public Color32 ColorValue;
}
