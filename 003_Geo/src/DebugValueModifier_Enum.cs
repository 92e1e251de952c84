using System;

/// <summary>
/// Base of the enum modifiers: each change moves the value it points at to the next or previous
/// member of its enum, stopping at the first and the last.
/// </summary>
public abstract class DebugValueModifier_Enum
  : IDebugValueModifier, IDebugGUIValueModifier
{
	private Func<Enum> getter;
	private Action<Enum> setter;
	private Array values;

	protected DebugValueModifier_Enum( Type _enum_type, Func<Enum> _getter, Action<Enum> _setter )
	{
		getter = _getter;
		setter = _setter;
		values = Enum.GetValues( _enum_type );
	}

	public Enum Value { get { return getter(); } }

	public void ChangeModifier( Boolean _isNext )
	{
		int index = Array.IndexOf( values, getter() );
		index += _isNext ? 1 : -1;
		if( index < 0 || index >= values.Length )
		{
			return;
		}
		setter( (Enum)values.GetValue( index ) );
	}
}
