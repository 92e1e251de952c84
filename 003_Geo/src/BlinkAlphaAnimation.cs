/*
 * Drives a looping alpha fade on UI Graphics, Outline effect colours and CanvasGroups. Callers
 * register targets with AddAnimationParam, may call Init to zero their alpha, and then call
 * UpdateAnimation each frame. Every target takes one shared rate from the global clock, so they
 * all blink in step. A callback, if set, hears each turn between rising and falling. The three
 * target lists start null and are created on the first add of their kind.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BlinkAlphaAnimation {
	/// <summary>
	/// Receives the new direction as Mathf.Sign gives it: 1 while the rate is rising or unchanged,
	/// -1 while it falls.
	/// </summary>
	public delegate void CallbackChangeSign(float _next_sign);

	private List<BlinkAlphaAnimationParam<Graphic>> list_graphic_param = null;
	private List<BlinkAlphaAnimationParam<Outline>> list_outline_param = null;
	private List<BlinkAlphaAnimationParam<CanvasGroup>> list_canvas_group_param = null;

	/// <summary>
	/// Length in seconds of half a cycle, so one full rise and fall takes twice this.
	/// </summary>
	private float animation_time = 0f;

	/// <summary>
	/// These hold the rate and direction from the previous UpdateAnimation. prev_sign starts at 0,
	/// which Mathf.Sign never returns, so a callback that is already set fires on the first update.
	/// </summary>
	private float prev_rate = 0f;
	private float prev_sign = 0f;

	private CallbackChangeSign callback_change_sign_event = null;

	public BlinkAlphaAnimation(float _animation_time) 
	{
		animation_time = _animation_time;
	}

	/// <summary>
	/// Sets alpha to 0 on every target registered so far, whatever its startAlpha; targets added
	/// later keep their alpha until the first update.
	/// </summary>
	public void Init()
	{
		init_graphic ();		
		init_outline ();
		init_canvas_group ();
	}

	private void init_graphic()
	{
		if (null == list_graphic_param) {
			return;
		}

		foreach (BlinkAlphaAnimationParam<Graphic> param in list_graphic_param) {

			Color pre_color = param.item.color;
			pre_color.a = 0f;
			param.item.color = pre_color;
		}
	}

	private void init_outline()
	{
		if (null == list_outline_param) {
			return;
		}

		foreach (BlinkAlphaAnimationParam<Outline> param in list_outline_param) {

			Color pre_color = param.item.effectColor;
			pre_color.a = 0f;
			param.item.effectColor = pre_color;
		}
	}

	private void init_canvas_group()
	{
		if (null == list_canvas_group_param)
		{
			return;
		}

		foreach (BlinkAlphaAnimationParam<CanvasGroup> param in list_canvas_group_param)
		{
			float pre_alpha = 0f;
			param.item.alpha = pre_alpha;
		}
	}

	public void UpdateAnimation() 
	{
		// Folds the clock into a triangle wave that climbs from 0 to animation_time and back. With
		// animation_time 1 and Time.time 1.5, the modulo gives 1.5, which is above 1, so it
		// becomes 1.5 - 0.5 * 2 = 0.5.
		float time_over_area = Time.time % (animation_time * 2f);
		if (time_over_area > animation_time) {
			time_over_area -= ((time_over_area - animation_time) * 2f);
		}
		float color_rate = Interpolator.Interpolation (0f, 1f, time_over_area, animation_time, InterpolationType.PingPong);

		// Compares this frame's rate with the previous one to tell rising from falling; equal
		// rates give +1.
		float sign = Mathf.Sign (color_rate - prev_rate);

		if (null != callback_change_sign_event && sign != prev_sign) {
			callback_change_sign_event (sign);		
		}

		prev_rate = color_rate;	
		prev_sign = sign;

		// Graphic
		update_animation_graphic(color_rate);

		// Outline
		update_animation_outline(color_rate);

		// CanvasGroup
		update_animation_canvas_group(color_rate);		
	}

	private void update_animation_graphic(float _rate)
	{
		if (null == list_graphic_param) {
			return;
		}
		foreach (BlinkAlphaAnimationParam<Graphic> param in list_graphic_param) {
			Color new_color = param.item.color;
			// Maps the shared rate onto this target's own range: start 0.2, goal 0.8 and rate 0.5
			// give 0.5 * 0.6 + 0.2 = 0.5. Only alpha changes; the RGB of the colour is kept.
			float new_alpha = _rate * param.alphaRange + param.startAlpha;
			new_color.a = new_alpha;
			param.item.color = new_color;
		}
	}

	private void update_animation_outline(float _rate)
	{
		if (null == list_outline_param) {
			return;
		}
		foreach (BlinkAlphaAnimationParam<Outline> param in list_outline_param) {
			Color new_color = param.item.effectColor;
			float new_alpha = _rate * param.alphaRange + param.startAlpha;
			new_color.a = new_alpha;
			param.item.effectColor = new_color;
		}
	}

	private void update_animation_canvas_group(float _rate)
	{
		if (null == list_canvas_group_param)
		{
			return;
		}
		foreach (BlinkAlphaAnimationParam<CanvasGroup> param in list_canvas_group_param)
		{
			// Same mapping as for Graphic, written straight to the group's alpha.
			float new_alpha = _rate * param.alphaRange + param.startAlpha;
			param.item.alpha = new_alpha;
		}
	}

	/// <summary>
	/// A null param is ignored. The list is created on the first add, and the same param can be
	/// added more than once.
	/// </summary>
	public void AddAnimationParam(BlinkAlphaAnimationParam<Graphic> _param)
	{
		if (null == _param) {
			return;
		}
		if (null == list_graphic_param) {
			list_graphic_param = new List<BlinkAlphaAnimationParam<Graphic>> ();
		}
		list_graphic_param.Add (_param);
	}
	public void AddAnimationParam(BlinkAlphaAnimationParam<Outline> _param)
	{
		if (null == _param) {
			return;
		}
		if ( null == list_outline_param) {
			list_outline_param = new List<BlinkAlphaAnimationParam<Outline>> ();
		}
		list_outline_param.Add (_param);
	}

	public void AddAnimationParam(BlinkAlphaAnimationParam<CanvasGroup> _param)
	{
		if (null == _param) {
			return;
		}
		if ( null == list_canvas_group_param) {
			list_canvas_group_param = new List<BlinkAlphaAnimationParam<CanvasGroup>> ();
		}
		list_canvas_group_param.Add (_param);
	}

	/// <summary>
	/// List.Remove takes out only the first matching entry.
	/// </summary>
	public void DelAnimationParam(BlinkAlphaAnimationParam<Graphic> _param)
	{
		list_graphic_param.Remove (_param);
	}

	public void DelAnimationParam(BlinkAlphaAnimationParam<Outline> _param)
	{
		list_outline_param.Remove (_param);
	}

	public void DelAnimationParam(BlinkAlphaAnimationParam<CanvasGroup> _param)
	{
		list_canvas_group_param.Remove (_param);
	}

	/// <summary>
	/// Replaces any earlier callback; passing null stops notifications.
	/// </summary>
	public void SetChangeSignEvent(CallbackChangeSign _change_sign_event)
	{
		callback_change_sign_event = _change_sign_event;
	}
}
