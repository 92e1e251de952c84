/*
 * Drives one status row of an arms detail: a label (text, background sprite, optional icon) and a
 * value cell showing the current value and a second value. The value cell's background color shows
 * whether the row is normal, up or down, and setting a value also makes the row visible.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using Geo.Common;
using WordsAndText;

[System.Serializable]
public class DetailArmsStatusContent
{
	[SerializeField] private GameObject game_object;
	[SerializeField] private Image image_label_bg;
	[SerializeField] private Image image_value_bg;
	[SerializeField] private Image image_label;
	[SerializeField] private Text text_label;		// ステータス名
	[SerializeField] private Text text_value;			// 実値
	[SerializeField] private Text text_value_other;		// 後値

	public enum ColorType
	{
		Normal,
		Red,
		Blue,
	}

	/// <summary>
	/// Value-cell backgrounds: default for Normal, the warm one for Red and the cool one for Blue.
	/// </summary>
	private static readonly Color color_bg_value_default = new Color32( 205, 200, 185, 255 );
	private static readonly Color color_bg_value_up		= new Color32( 240, 215, 120, 255 );
	private static readonly Color color_bg_value_down	= new Color32( 150, 170, 185, 255 );

	public void SetLabelText(string _label) {
		if( null == text_label ) {
			return;
		}
		text_label.text = _label;
	}

	// ラベルカラー設定
	public void SetLabelBG(Sprite _sprite_bg) {
		// image_label_bg must be assigned, as it is written without a check.
		image_label_bg.sprite = _sprite_bg;
	}

	public void SetLabelImage(Sprite _sprite_label) {
		if( null == image_label ) {
			return;
		}
		image_label.sprite = _sprite_label;
	}

	// ステータスの情報入れ
	public void SetValue( string _value, string _value_other, string _up_down_text, ColorType _color_type)
	{
		Color color_bg = color_bg_value_default;
		// An enum value outside the three known ones returns before anything is shown or written.
		switch( _color_type )
		{
		case ColorType.Normal:
			color_bg = color_bg_value_default;
			break;
		case ColorType.Red:
			color_bg = color_bg_value_up;
			break;
		case ColorType.Blue:
			color_bg = color_bg_value_down;
			break;
		default:
			return;
		}

		// Writing a value always activates the row, so a row hidden by SetVisible(false) reappears
		// here.
		game_object.SetActive( true );
		if( null != image_value_bg ) {
			image_value_bg.color = color_bg;
		}
		text_value.text = _value;
		// The prefix is placed directly before the second value, e.g. prefix "+" and value "12"
		// give "+12".
		text_value_other.text = _up_down_text + _value_other;
	}

	public void SetVisible( bool _visible ) {
		game_object.SetActive( _visible );
	}
}
