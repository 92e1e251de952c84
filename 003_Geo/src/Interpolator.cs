/*
 * Maps a rate, or elapsed time over a period, onto eased values for floats, Vector2 and Color. The
 * enum names are aliases that share numeric values, so Ease needs only one case per curve.
 * Overloads that take time and period clamp progress through rate_of and shape it with Ease.
 * Overloads that take a rate only clamp it and blend linearly.
 */
using UnityEngine;

/// <summary>
/// 補間の種類. 呼び出し側は同じ曲線をいくつかの名前で呼ぶ。それらの名前はそれぞれ一つの曲線の別名として
/// 並ぶ。
/// </summary>
public enum InterpolationType
{
	// 等速
	Linear = 0,
	/// <summary>
	/// An alias reuses a value, so any alias lands in the same Ease case as its base name.
	/// </summary>
	LINEAR = Linear,
	Liner = Linear,
	Uniform = Linear,
	Constant = Linear,
	Normal = Linear,
	None = Linear,

	// 加速( 2次 )
	QuadIn = 1,
	EaseIn = QuadIn,
	Accelerate = QuadIn,
	Boost = QuadIn,

	// 減速( 2次 )
	QuadOut = 2,
	EaseOut = QuadOut,
	EASE_OUT = QuadOut,
	Decelerate = QuadOut,
	QUADRATIC_OUT = QuadOut,
	INTERPOLATE_DECELERATION = QuadOut,

	// 加減速( 2次 )
	QuadInOut = 3,
	EaseInOutQuad = QuadInOut,
	QuadraticInOut = QuadInOut,
	EASE_IN_OUT = QuadInOut,
	EASE_INOUT = QuadInOut,
	EASE = QuadInOut,

	// サイン
	SineIn = 4,
	SINE_IN = SineIn,
	SineOut = 5,
	EaseOutSine = SineOut,
	SineInOut = 6,
	SINE = SineInOut,
	SINE_EASE_IN_OUT = SineInOut,
	Sinusoidal = SineInOut,
	Cosine = SineInOut,
	Sin = SineInOut,
	PingPong = SineInOut,

	// 3次
	CubicIn = 7,
	Cubic_In = CubicIn,
	Cubic = CubicIn,
	CubicOut = 8,
	EoutCubic = CubicOut,
	CubicInOut = 9,
	CUBIC_INOUT = CubicInOut,

	// 指数
	ExpoOut = 10,
	EaseOutExpo = ExpoOut,
	MAGNIFICATION = ExpoOut,

	// 行き過ぎて戻る
	BackOut = 11,
	BACK_OUT = BackOut,
	EaseOutBack = BackOut,
	OverShoot = BackOut,

	// 円
	CircOut = 12,
	INTERPOLATE_CIRCLE = CircOut,

	// アークタンジェント
	ATAN = 13,
}

/// <summary>
/// 補間計算. 時間は 0..period に収めるので、終わったアニメーションは目標値に留まる。
/// </summary>
public static class Interpolator
{
	// ATAN の傾き
	private const float ATAN_SLOPE = 5f;
	// BackOut の行き過ぎ量
	private const float BACK_OVERSHOOT = 1.70158f;

	/// <summary>
	/// 0..1 の進行率を補間の種類に合わせた 0..1 の値に変換する
	/// </summary>
	public static float Ease( float rate, InterpolationType type )
	{
		// Because the rate is clamped first, any rate past 1 gives each curve's end value, and
		// that value is 1 for every case here.
		float t = Mathf.Clamp01( rate );
		switch( type )
		{
		case InterpolationType.QuadIn:		return t * t;
		case InterpolationType.QuadOut:		return t * ( 2f - t );
		// The two quadratic halves meet at t=0.5 with value 0.5; t=0.25 gives 0.125 and t=0.75
		// gives 0.875.
		case InterpolationType.QuadInOut:	return ( t < 0.5f ) ? 2f * t * t : 1f - 2f * ( 1f - t ) * ( 1f - t );
		case InterpolationType.SineIn:		return 1f - Mathf.Cos( t * Mathf.PI * 0.5f );
		case InterpolationType.SineOut:		return Mathf.Sin( t * Mathf.PI * 0.5f );
		case InterpolationType.SineInOut:	return 0.5f - 0.5f * Mathf.Cos( t * Mathf.PI );
		case InterpolationType.CubicIn:		return t * t * t;
		case InterpolationType.CubicOut:	{ float u = 1f - t; return 1f - u * u * u; }
		case InterpolationType.CubicInOut:	return ( t < 0.5f ) ? 4f * t * t * t : 1f - 4f * ( 1f - t ) * ( 1f - t ) * ( 1f - t );
		// The t>=1 branch gives exactly 1, since 1 - 2^-10 alone would end at about 0.999.
		case InterpolationType.ExpoOut:		return ( t >= 1f ) ? 1f : 1f - Mathf.Pow( 2f, -10f * t );
		// With u = t - 1 the curve rises above 1 before settling back; t=0.5 gives 1 + 0.25 ×
		// (2.70158 × -0.5 + 1.70158), which is about 1.088.
		case InterpolationType.BackOut:		{ float u = t - 1f; return 1f + u * u * ( ( BACK_OVERSHOOT + 1f ) * u + BACK_OVERSHOOT ); }
		case InterpolationType.CircOut:		{ float u = t - 1f; return Mathf.Sqrt( 1f - u * u ); }
		// Dividing by atan(5) makes t=1 map to 1, and the curve rises fast early; t=0.2 gives
		// about 0.785 / 1.373, roughly 0.57.
		case InterpolationType.ATAN:		return Mathf.Atan( t * ATAN_SLOPE ) / Mathf.Atan( ATAN_SLOPE );
		// Linear, and any value not listed, falls through to the clamped rate.
		default:							return t;
		}
	}

	/// <summary>
	/// 経過時間 time / 全体時間 period での進行率( period が 0 以下なら終了扱い )
	/// </summary>
	private static float rate_of( float time, float period )
	{
		// A zero or negative period counts as finished, which avoids dividing by zero and returns
		// the end value.
		if( period <= 0f )
		{
			return 1f;
		}
		return Mathf.Clamp01( time / period );
	}

	public static float Interpolation( float from, float to, float rate )
	{
		// This overload skips Ease, so its result is always linear.
		return from + ( to - from ) * Mathf.Clamp01( rate );
	}

	public static float Interpolation( float from, float to, float time, float period )
	{
		return Interpolation( from, to, time, period, InterpolationType.Linear );
	}

	public static float Interpolation( float from, float to, float time, float period, InterpolationType type )
	{
		return from + ( to - from ) * Ease( rate_of( time, period ), type );
	}

	public static Vector2 Vec2Interpolation( Vector2 from, Vector2 to, float time, float period, InterpolationType type )
	{
		// Vector2 arithmetic applies the same eased t to both axes.
		return from + ( to - from ) * Ease( rate_of( time, period ), type );
	}

	public static Color ColorInterpolation( Color from, Color to, float rate )
	{
		return color_lerp( from, to, Mathf.Clamp01( rate ) );
	}

	public static Color ColorInterpolation( Color from, Color to, float time, float period )
	{
		return ColorInterpolation( from, to, time, period, InterpolationType.Linear );
	}

	public static Color ColorInterpolation( Color from, Color to, float time, float period, InterpolationType type )
	{
		return color_lerp( from, to, Ease( rate_of( time, period ), type ) );
	}

	// BackOut は 1 を超えるので Color.Lerp( 0..1 に丸める )を使わない
	private static Color color_lerp( Color from, Color to, float t )
	{
		return new Color(
			from.r + ( to.r - from.r ) * t,
			from.g + ( to.g - from.g ) * t,
			from.b + ( to.b - from.b ) * t,
			from.a + ( to.a - from.a ) * t );
	}
}
