/*
 * Holds one blink target and its alpha span. The goal is stored as a range from the start, so
 * start 0.2 and goal 0.8 give alphaRange 0.6.
 */
using UnityEngine;
using UnityEngine.UI;

public class BlinkAlphaAnimationParam<T> {
	public T item {private set; get;}
	public float startAlpha {private set; get;}
	public float alphaRange {private set; get;}
	public bool is_enable_animation {private set;get;}
	public BlinkAlphaAnimationParam(T _item,float  _start,float  _goal) {
		item = _item;
		startAlpha = _start;
		alphaRange = _goal - _start;
		is_enable_animation = true;
	}
}
