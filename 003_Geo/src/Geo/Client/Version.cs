namespace Geo.Client
{
	/// <summary>
	/// ビルドのバージョン情報
	/// </summary>
	public static class Version
	{
		/// <summary>
		/// サーバーのアプリケーションID( 接続時に渡す )
		/// </summary>
		public const string ApplicationId = "Geo";
	}
}
