/*
 * Holds the settings for one text mesh animation: a duration plus optional scale and color ranges,
 * each with its own interpolation type. The properties are read-only from outside. The constructor
 * turns both animations off, with sizes 0, colors white and Normal interpolation. Each Set call
 * stores a range and enables its flag, and TextMeshAnimationController reads the flags to choose
 * what it drives.
 */
using UnityEngine;

public class ParamTextMeshAnimation
{
    public ParamTextMeshAnimation()
    {
        flgScaleAnimation = false;
        flgColorAnimation = false;
        animationTime = 0.0f;
        animationScaleMax = 0.0f;
        animationScaleMin = 0.0f;
        scaleInterpolation = InterpolationType.Normal;
        animationColorMax = Color.white;
        animationColorMin = Color.white;
        colorInterpolation = InterpolationType.Normal;
    }
    public bool flgScaleAnimation { get; private set; }   //サイズ補正が有効か
    public bool flgColorAnimation { get; private set; }    //色補正が有効か
    public float animationTime { get; private set; }   //アニメーション時間
    public float animationScaleMax { get; private set; }   //最大スケール値
    public float animationScaleMin { get; private set; }   //最小スケール値
    public InterpolationType scaleInterpolation { get; private set; }   //サイズ補間方法
    public Color animationColorMax { get; private set; }   //色の最大値
    public Color animationColorMin { get; private set; }   //色の最小値
    public InterpolationType colorInterpolation { get; private set; }   //補間方法


    /// <summary>
    /// アニメーション時間を設定する
    /// </summary>
    public void SetAnimationTime( float _time )
    {
        // The controller ends the animation once its elapsed time reaches this value.
        animationTime = _time;
    }


    /// <summary>
    /// サイズのアニメーションを設定する
    /// </summary>
    public void SetScaleAnimaiton( float _min, float _max, InterpolationType _int_type )
    {
        // _min is written when the animation starts and is the interpolation origin; _max is the
        // target.
        animationScaleMax = _max;
        animationScaleMin = _min;
        scaleInterpolation = _int_type;
        // No member clears these flags, so a reused instance keeps every animation enabled on it
        // earlier.
        flgScaleAnimation = true;
    }


    /// <summary>
    /// 色のアニメーションを設定する
    /// </summary>
    public void SetColorAnimation( Color _min, Color _max, InterpolationType _int_type )
    {
        animationColorMax = _max;
        animationColorMin = _min;
        colorInterpolation = _int_type;
        flgColorAnimation = true;
    }
}
