/// <summary>
/// エラー文言の後ろに付ける詳細コード( 問い合わせ時に原因を特定するため )
/// </summary>
public static class DetailErrorCode
{
	/// <summary>
	/// Each value already carries its parentheses, so callers append it to the message text
	/// unchanged.
	/// </summary>
	public const string FailedConnection			= "(N001)";
	public const string WebLoginNetworkError		= "(W001)";
	public const string WebLoginReturnEmptyError	= "(W002)";
	public const string WebLoginReturnNoJsonError	= "(W003)";
}
