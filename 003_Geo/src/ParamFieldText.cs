/*
 * Carries FieldText settings from the caller to FieldTextManager.CreateText. Setters are private,
 * so only the constructor and the Set methods change values. Each Set method fills one group of
 * values. CreateText copies every value whether or not the scale and color flags are set.
 */
using UnityEngine;

/** @file   ParamFieldText.cs
 *  @brief  FieldTextパッケージ用パラメータ
 */
/// <summary> FieldTextパッケージ用パラメータ </summary>
public class ParamFieldText
{
	/// <!-- 表示文字 -->
	public string viewText { get; private set; }
	/// <!-- 当たり判定させる長さ -->
	public float activeLength { get; private set; }
	/// <!-- フォントの大きさ -->
	public int fontSize { get; private set; }

	/// <!-- アニメーション：inにかける時間 -->
	public float animationTimeIn { get; private set; }
	/// <!-- アニメーション：outにかける時間 -->
	public float animationTimeOut { get; private set; }

	/// <!-- アニメーション：最小スケール -->
	public float animationScaleMin { get; private set; }
	/// <!-- アニメーション：最大スケール -->
	public float animationScaleMax { get; private set; }

	/// <!-- アニメーション：スタート色 -->
	public Color animationColorStart { get; private set; }
	/// <!-- アニメーション：ゴール色 -->
	public Color animationColorGoal { get; private set; }

	/// <!-- アニメーション：スケールを使うかどうか -->
	public bool isScaleAnimation { get; private set; }
	/// <!-- アニメーション：色を使うかどうか -->
	public bool isColorAnimation { get; private set; }

	/// 初期化
	public ParamFieldText()
	{
		viewText = string.Empty;
		// A reach left at 0 gives a squared reaction length of 0, so an Automatic label would show
		// only when the camera is exactly at the target.
		activeLength = 0.0f;
		fontSize = 0;
		animationTimeIn = 0.0f;
		animationTimeOut = 0.0f;
		animationScaleMin = 0.0f;
		animationScaleMax = 0.0f;
		// Both colors default to white, so a color animation with default values never changes the
		// color.
		animationColorStart = Color.white;
		animationColorGoal = Color.white;

		// These flags are set to true by the animation setters.
		isScaleAnimation = false;
		isColorAnimation = false;
	}

	/// パラメータの設定
	public void SetParameter(string _text, float _active_length, int _font_size)
	{
		viewText = _text;
		// activeLength is a plain distance; FieldText squares it itself when it receives it.
		activeLength = _active_length;
		fontSize = _font_size;
	}

	/// アニメーションタイムの設定
	public void SetAnimationTime(float _in, float _out)
	{
		animationTimeIn = _in;
		// The in time is used for showing and the out time for hiding.
		animationTimeOut = _out;
	}

	/// アニメーション：スケール
	public void SetScaleAnimation(float _min, float _max)
	{
		animationScaleMin = _min;
		animationScaleMax = _max;
		isScaleAnimation = true;
	}

	/// アニメーション：色
	public void SetColorAnimation(Color _start, Color _goal)
	{
		animationColorStart = _start;
		animationColorGoal = _goal;
		isColorAnimation = true;
	}
};
