using UnityEngine;

/// <summary>
/// Debug log front of the map icon managers: passes each message to the engine's console log.
/// </summary>
public static class GameDebug
{
	public static void LogError(string _message)
	{
		Debug.LogError(_message);
	}

	public static void LogWarning(string _message)
	{
		Debug.LogWarning(_message);
	}
}
