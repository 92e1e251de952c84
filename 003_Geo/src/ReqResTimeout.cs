/*
 * Declares the callback and result codes for a request/response timeout, a separate callback for
 * response-packet timeouts, and wait times in seconds for each kind of exchange.
 */
using Garnorex.Photon.Packet;

/// <summary>
/// リクエスト／レスポンスのタイムアウトコールバック
/// </summary>
public delegate void ReqResTimeoutCallback( ReqResTimeoutResult _result, PacketBase _packet );

/// <summary>
/// リクエスト／レスポンスの結果
/// </summary>
public enum ReqResTimeoutResult {
	Success = 0,
	InvalidPacketCode = 1,
	Error = 2,
	Timeout = 3,
}

/// <summary>
/// レスポンスパケットのタイムアウトコールバック
/// </summary>
public delegate void ResPacketTimeoutCallback( bool _bis_time_out, bool _bis_success, int _result_code );

/// <summary>
/// 通信の種類ごとのレスポンス待ち時間[秒]( ReqResTimeoutTask.Create に渡す )
/// </summary>
public static class WaitSeconds {
	/// <summary>
	/// All four waits equal ReqResTimeoutTask.TIME_OUT_SECONDS, so changing that constant changes
	/// each of them.
	/// </summary>
	public const float http		= ReqResTimeoutTask.TIME_OUT_SECONDS;
	public const float login	= ReqResTimeoutTask.TIME_OUT_SECONDS;
	public const float logout	= ReqResTimeoutTask.TIME_OUT_SECONDS;
	public const float mail		= ReqResTimeoutTask.TIME_OUT_SECONDS;
}
