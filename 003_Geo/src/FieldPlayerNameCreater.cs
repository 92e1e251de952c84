/*
 * Builds a player-name label for the field by filling a ParamFieldText with fixed reach, font
 * size, animation time, and scale and alpha ranges, then handing it to the FieldTextManager
 * singleton. The manager creates an Automatic FieldText under the root of the given priority. The
 * result is null while the manager's font manager is not ready yet, so callers must allow for
 * that.
 */
using UnityEngine;
/** @file   FieldPlayerNameCreater.cs
 *  @brief  player名をフィールド上に出すための物
 */
/// <summary> player名text作成物 </summary>
public class FieldPlayerNameCreater
{
	/// <!-- コンポーネント名 -->
	private const string this_name = "PlayerTextMarker";

	/// <!-- 城でのプレイヤー名表示高さ(調整用変数) -->
	public const float marker_height_city = 180.0f;
	/// <!-- バトルフィールドでのプレイヤー名表示高さ(調整用変数) -->
	public const float marker_height_battle = 160.0f;
	/// <!-- 文字の大きさ(キャンバス内ピクセル) -->
	private const int font_size = 24;
	/// <!-- 名前が表示される距離 -->
	private const float react_distance = 1600.0f;
	/// <!-- アニメーションにかかる時間 -->
	private const float animtation_time = 0.12f;
	/// <!-- アニメーションで最小になるサイズ -->
	private const float animation_min_size = 0.0f;
	/// <!-- アニメーションで最大になるサイズ -->
	private const float animation_max_size = 1.0f;
	/// <!-- アニメーションで最小になる色(α値) -->
	private static Color anim_min_color = new Vector4(1.0f, 1.0f, 1.0f, 0.0f);
	/// <!-- アニメーションで最大になる色 -->
	private static Color anim_max_color = new Vector4(1.0f, 1.0f, 1.0f, 1.0f);

	/// Create
	static public FieldText CreateTextBoard(string _disp_name, FieldTextManager.ViewPriority _priority)
	{
		//　文字と初期値から生成
		ParamFieldText param = new ParamFieldText();
		param.SetParameter(_disp_name, react_distance, font_size);
		// The same 0.12 s is used for both the fade-in and the fade-out.
		param.SetAnimationTime(animtation_time, animtation_time);
		param.SetScaleAnimation(animation_min_size, animation_max_size);
		// The two colors differ only in alpha, so the label fades from transparent white (alpha 0)
		// to opaque white (alpha 1).
		param.SetColorAnimation(anim_min_color, anim_max_color);
		// Automatic type makes the label show and hide by itself based on camera distance (1600
		// units here), without ManualVisible calls.
		return SingletonDeletableMonoBehaviour<FieldTextManager>.Instance.CreateText(param, FieldText.TextType.Automatic, _priority);
	}
}
