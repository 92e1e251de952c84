namespace Geo.Client.Comm
{
	public enum ConnectionState
	{
		/// <summary>
		/// 今の状態を維持
		/// </summary>
		NoChange									 = -1,
		
		/// <summary>
		/// 未接続
		/// </summary>
		Disconnected								 = 0,

		/// <summary>
		/// 接続
		/// </summary>
		Connected									 = 1,

		/// <summary>
		/// 接続待機中(IPが変わったことによる再認証待ち)
		/// </summary>
		WaitForConnect								 = 2,
		
		/// <summary>
		/// ユーザーワールド内にいる状態
		/// </summary>
		WorldEntered								 = 3,

		Max,
	}
}
