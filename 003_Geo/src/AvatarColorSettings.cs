/*
 * Holds an avatar's eye, skin and hair colors as read-only Color32 values that only the
 * constructor sets.
 */
using Geo.Common;
using UnityEngine;

//unity側のclassのような扱い
public class AvatarColorSettings
{
	public readonly Color32 eyeColor;
	public readonly Color32 skinColor;
	public readonly Color32 hairColor;

	//コンストラクタ
	public AvatarColorSettings( Color32 _eye_color, Color32 _skin_color, Color32 _hair_color )
	{
		eyeColor = _eye_color;
		skinColor = _skin_color;
		hairColor = _hair_color;
	}
}
