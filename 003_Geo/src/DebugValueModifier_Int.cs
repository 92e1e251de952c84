using System;
using UnityEngine;

/// <summary>
/// Base of the int modifiers: each change steps the value it points at by the step, held to
/// min..max.
/// </summary>
public abstract class DebugValueModifier_Int
  : IDebugValueModifier, IDebugGUIValueModifier
{
	private Func<int> getter;
	private Action<int> setter;
	private int min_value;
	private int max_value;
	private int step_value;

	protected DebugValueModifier_Int( Func<int> _getter, Action<int> _setter, int _min, int _max, int _step )
	{
		getter = _getter;
		setter = _setter;
		min_value = _min;
		max_value = _max;
		step_value = _step;
	}

	public int Value { get { return getter(); } }

	public void ChangeModifier( Boolean _isNext )
	{
		int value = getter() + ( _isNext ? step_value : -step_value );
		setter( Mathf.Clamp( value, min_value, max_value ) );
	}
}
