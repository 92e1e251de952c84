/// <summary>
/// 送信先の種類( 送信チャンネル )
/// </summary>
public static class SERVER_TYPE
{
	/// <summary>移動、アクション、射撃、衝突の要求( 順序を保つ別チャンネル )</summary>
	public const byte CHANNEL = 1;
}
