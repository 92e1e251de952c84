using UnityEngine;

namespace Geo
{
	/// <summary>
	/// Client log front used by the menus: hands each message to the engine's console log.
	/// </summary>
	public static class Logger
	{
		/// <summary>情報ログ</summary>
		public static void Info(string _message)
		{
			Debug.Log(_message);
		}

		/// <summary>書式付き情報ログ</summary>
		public static void InfoFormat(string _format, params object[] _args)
		{
			Debug.LogFormat(_format, _args);
		}

		/// <summary>エラーログ</summary>
		public static void Error(string _message)
		{
			Debug.LogError(_message);
		}
	}
}
