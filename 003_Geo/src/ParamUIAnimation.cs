/*
 * Describes one UI animation for UIAnimationController. Scale, translation, colour and size each
 * have start and goal values and a flag that only that channel's Set method turns on, and one
 * duration applies to all of them. A new instance animates nothing and has zero duration. The
 * controller runs a Clone, so the caller can reuse or change its own instance after RunAnimation.
 */
using System;
using UnityEngine;

/// <summary>
/// UIアニメーションに関する情報
/// </summary>
public class ParamUIAnimation : ICloneable
{
    /// <summary>
    /// Defaults are unit scale, zero position and size, white colour, no channel enabled and a
    /// duration of 0.
    /// </summary>
    public ParamUIAnimation()
    {
        scaleType = default(InterpolationType);
        translateType = default(InterpolationType);
        colorType = default(InterpolationType);
        startScale = Vector2.one;
        goalScale = Vector2.one;
        startPos = Vector2.zero;
        goalPos = Vector2.zero;
        startColor = Color.white;
        goalColor = Color.white;
        startSize = Vector2.zero;
        goalSize = Vector2.zero;
        animationTime = 0.0f;
        isScaleAnimation = false;
        isTranslateAnimation = false;
        isColorAnimation = false;
        isSizeAnimation = false;
    }

    public InterpolationType scaleType
    {
        get;
        private set;
    }

    public InterpolationType translateType
    {
        get;
        private set;
    }

    public InterpolationType colorType
    {
        get;
        private set;
    }

    public Vector2 startScale
    {
        get;
        private set;
    }

    public Vector2 goalScale
    {
        get;
        private set;
    }

    public Vector2 startPos
    {
        get;
        private set;
    }

    public Vector2 goalPos
    {
        get;
        private set;
    }

    public Color startColor
    {
        get;
        private set;
    }

    public Color goalColor
    {
        get;
        private set;
    }

    public Vector2 startSize
    {
        get;
        private set;
    }

    public Vector2 goalSize
    {
        get;
        private set;
    }

    public float animationTime
    {
        get;
        private set;
    }

    public bool isScaleAnimation
    {
        get;
        private set;
    }

    public bool isTranslateAnimation
    {
        get;
        private set;
    }

    public bool isColorAnimation
    {
        get;
        private set;
    }

    public bool isSizeAnimation
    {
        get;
        private set;
    }

    /// <summary>
    /// Each Set method enables its channel, and nothing here turns a channel back off, so animating
    /// a different set of channels needs a new instance.
    /// </summary>
    public void SetScaleAnimation(Vector2 _start, Vector2 _goal, InterpolationType _type = default(InterpolationType))
    {
        startScale = _start;
        goalScale = _goal;
        scaleType = _type;
        isScaleAnimation = true;
    }

    public void SetTranslateAnimation(Vector2 _start, Vector2 _goal, InterpolationType _type = default(InterpolationType))
    {
        startPos = _start;
        goalPos = _goal;
        translateType = _type;
        isTranslateAnimation = true;
    }

    public void SetColorAnimation(Color _start, Color _goal, InterpolationType _type)
    {
        startColor = _start;
        goalColor = _goal;
        colorType = _type;
        isColorAnimation = true;
    }

    /// <summary>
    /// Size has no interpolation type of its own; it shares colorType with the colour channel.
    /// </summary>
    public void SetSizeAnimation(Vector2 _start, Vector2 _goal, InterpolationType _type)
    {
        startSize = _start;
        goalSize = _goal;
        colorType = _type;
        isSizeAnimation = true;
    }

    /// <summary>
    /// Shared by every enabled channel. With a duration of 0, the controller applies the goals and
    /// ends on its first Update.
    /// </summary>
    public void SetAnimationTime(float _time)
    {
        animationTime = _time;
    }

    public object Clone()
    {
        // Set calls on the original replace its own properties, so a copy made here keeps the
        // values it had at clone time.
        return this.MemberwiseClone();
    }
}
