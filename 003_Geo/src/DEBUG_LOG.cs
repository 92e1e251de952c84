/// <summary>
/// 開発用ログ( DEBUG ビルドの通信ログなど )
/// </summary>
public static class DEBUG_LOG
{
	public static void Log( string _message )
	{
		UnityEngine.Debug.Log( _message );
	}
}
