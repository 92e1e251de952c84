using UnityEngine;

/// <summary>
/// Debug helpers: a log line and a formatted assertion that reports through the engine's log.
/// </summary>
public static class DebugUtil
{
	public static void Log(string _message)
	{
		Debug.Log(_message);
	}

	/// <summary>
	/// Logs the formatted message as an error when the condition is false; execution goes on.
	/// </summary>
	public static void Assert(bool _condition, string _format, params object[] _args)
	{
		if (!_condition)
		{
			Debug.LogErrorFormat(_format, _args);
		}
	}
}
