using System;
using UnityEngine;

/// <summary>
/// Base of the float modifiers: each change steps the value it points at by the step, held to
/// min..max.
/// </summary>
public abstract class DebugValueModifier_Float
  : IDebugValueModifier, IDebugGUIValueModifier
{
	private Func<float> getter;
	private Action<float> setter;
	private float min_value;
	private float max_value;
	private float step_value;

	protected DebugValueModifier_Float( Func<float> _getter, Action<float> _setter, float _min, float _max, float _step )
	{
		getter = _getter;
		setter = _setter;
		min_value = _min;
		max_value = _max;
		step_value = _step;
	}

	public float Value { get { return getter(); } }

	public void ChangeModifier( Boolean _isNext )
	{
		float value = getter() + ( _isNext ? step_value : -step_value );
		setter( Mathf.Clamp( value, min_value, max_value ) );
	}
}
