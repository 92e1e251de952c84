/*
 * Logs the device in to the authentication server and keeps the resulting game-server token. Auth
 * starts run_auth, which waits for auth_coroutine. If no passcode is stored, that coroutine first
 * posts to the create path with the platform code and device ID and saves the returned passcode;
 * it then posts to the login path with the stored ID and passcode. Both requests go through post,
 * which records any failure through fail and hands null to its callback so the caller stops. A
 * separate check started by Xigncode_Check keeps its own done and failed flags and error code.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 認証サービスの管理
/// 端末のパスコード( 初回に認証サーバーで発行 )で認証サーバーにログインし、ゲームサーバー用のトークンを得る
/// プラットフォームIDとの連携( BNID )はWebビューで行う
/// </summary>
public class AuthManager : SingletonMonoBehaviour<AuthManager>
{
	#region 定数

	/// <summary>パスコード発行のパス( 認証サーバーからの相対 )</summary>
	private const string PATH_CREATE = "/create";

	/// <summary>ログインのパス( 認証サーバーからの相対 )</summary>
	private const string PATH_LOGIN = "/login";

	/// <summary>エラーコード：通信失敗</summary>
	public const string ERROR_CODE_NETWORK = "A001";

	/// <summary>エラーコード：応答が読めない</summary>
	public const string ERROR_CODE_RESPONSE = "A002";

	/// <summary>エラーコード：不正検知の確認失敗</summary>
	public const string ERROR_CODE_XIGNCODE = "X001";

	#endregion

	#region クラス

	/// <summary>
	/// 認証サーバーの応答
	/// </summary>
	private class AuthResultJson
	{
		/// <summary>
		/// Every field defaults to empty, so a response that lacks a key reads as empty; the
		/// IsNullOrEmpty checks treat empty and null alike.
		/// </summary>
		public string passcode = string.Empty;
		public string token = string.Empty;
		public string legacy_token = string.Empty;
		public string error_code = string.Empty;
	}

	#endregion

	#region プロパティ

	/// <summary>ゲームサーバー用のトークン</summary>
	public string GarnorexToken { get; private set; }

	/// <summary>端末のID( パスコードの先頭 )</summary>
	public string GarnorexID
	{
		get { return Singleton<PlayerPrefsManager>.Instance.GeoAuthGetGarnorexId(); }
	}

	/// <summary>認証が終わったか( 成功・失敗とも。失敗は IsFailed で見分ける )</summary>
	public bool IsDone { get; private set; }

	/// <summary>認証に失敗したか</summary>
	public bool IsFailed { get; private set; }

	/// <summary>失敗時のエラーコード</summary>
	public string ErrorCode { get; private set; }

	/// <summary>不正検知の確認が終わったか( 成功 )</summary>
	public bool XigncodeIsDone { get; private set; }

	/// <summary>不正検知の確認に失敗したか</summary>
	public bool XigncodeIsFailed { get; private set; }

	/// <summary>不正検知の確認失敗時のエラーコード</summary>
	public string XigncodeErrorCode { get; private set; }

	#endregion

	#region Unity

	private void Awake()
	{
		this.SetParent( "SysManager" );
		// Starting from empty strings means callers that read the token or error codes before any
		// request see empty rather than null.
		GarnorexToken = string.Empty;
		ErrorCode = string.Empty;
		XigncodeErrorCode = string.Empty;
	}

	#endregion

	#region 関数

	/// <summary>
	/// 認証開始( 結果は IsDone / IsFailed )
	/// </summary>
	public void Auth()
	{
		// Flags are reset before the coroutine starts, so a repeated Auth call reports only the
		// new attempt.
		IsDone		= false;
		IsFailed	= false;
		ErrorCode	= string.Empty;
		StartCoroutine( run_auth() );
	}

	/// <summary>
	/// プラットフォームIDとの連携画面を開く
	/// </summary>
	public void AuthBNID()
	{
		// The token is URL-escaped before it is placed into the web view URL format; before any
		// successful Auth it is the empty string.
		AuthBNID( string.Format( ApplicationSettings.AUTH_ALLETO_WEBVIEW, WWW.EscapeURL( GarnorexToken ), ApplicationSettings.PLATFORM_CODE ) );
	}

	/// <summary>
	/// 指定のページで連携を行う
	/// </summary>
	public void AuthBNID( string _url )
	{
		UIWebViewManager.Instance.Open( _url );
	}

	/// <summary>
	/// 連携画面を閉じる
	/// </summary>
	public void CloseAuthBNIDWebView()
	{
		if( UIWebViewManager.Instance.IsOpen() )
		{
			UIWebViewManager.Instance.Close();
		}
	}

	/// <summary>
	/// 不正検知の確認開始( 結果は XigncodeIsDone / XigncodeIsFailed )
	/// </summary>
	public void Xigncode_Check()
	{
		XigncodeIsDone		= false;
		XigncodeIsFailed	= false;
		XigncodeErrorCode	= string.Empty;

		// クッキーは不正検知プラグインが作る( このプラットフォームには無いので空 )
		Geo.Common.Packet.XigncodeReq req = new Geo.Common.Packet.XigncodeReq( string.Empty );
		// The reply arrives in on_receive_xigncode, which sets either the done flag or the failed
		// flag.
		ReqResTimeoutTask.Create( req, PacketCode.ResponseCode.Xigncode, on_receive_xigncode );
	}

	private void on_receive_xigncode( ReqResTimeoutResult _result, Garnorex.Photon.Packet.PacketBase _packet )
	{
		Geo.Common.Packet.XigncodeRes res = ReqResTimeoutTask.ResponsePacketCast<Geo.Common.Packet.XigncodeRes>( _packet );
		if( ReqResTimeoutResult.Success == _result && null != res && Geo.Common.Packet.XigncodeRes.ResultCode.Success == res.Result )
		{
			XigncodeIsDone = true;
			return;
		}
		XigncodeIsFailed	= true;
		// The error code is the fixed prefix followed by the request result when no usable
		// response packet came back, or by the server's result code otherwise.
		XigncodeErrorCode	= ERROR_CODE_XIGNCODE + ( null == res ? _result.ToString() : res.Result.ToString() );
	}

	/// <summary>
	/// 認証を行い、成功・失敗とも最後に IsDone を立てる
	/// 失敗の時は IsFailed を 1 フレーム先に立てる( 終わる前に IsFailed を見る呼び出し元と、終わってから見る呼び出し元がある )
	/// </summary>
	private IEnumerator run_auth()
	{
		yield return StartCoroutine( auth_coroutine() );
		if( IsFailed )
		{
			yield return null;
		}
		IsDone = true;
	}

	private IEnumerator auth_coroutine()
	{
		// パスコードが無ければ発行してもらう
		if( string.IsNullOrEmpty( Singleton<PlayerPrefsManager>.Instance.GeoAuthGetPasscord() ) )
		{
			Dictionary<string, string> create_param = new Dictionary<string, string>();
			create_param.Add( "platform_code", ApplicationSettings.PLATFORM_CODE );
			// The device ID comes from the platform implementation that PluginUtility chooses.
			create_param.Add( "platform_user_id", PluginUtility.Plugin().DeviceId() );

			AuthResultJson create_result = null;
			yield return StartCoroutine( post( PATH_CREATE, create_param, ( _result ) => { create_result = _result; } ) );
			// A null result means post has already called fail, so the coroutine just stops.
			if( null == create_result )
			{
				yield break;
			}
			if( string.IsNullOrEmpty( create_result.passcode ) )
			{
				// A create response with neither a passcode nor an error code counts as an
				// unreadable response.
				fail( ERROR_CODE_RESPONSE );
				yield break;
			}
			// The passcode is stored so that later runs skip the create step and go straight to
			// login.
			Singleton<PlayerPrefsManager>.Instance.GeoAuthSaveOnCreate( create_result.passcode );
		}

		Dictionary<string, string> login_param = new Dictionary<string, string>();
		// The ID and the passcode are both read back from player prefs, so a passcode saved just
		// above is used at once.
		login_param.Add( "garnorex_id", GarnorexID );
		login_param.Add( "passcode", Singleton<PlayerPrefsManager>.Instance.GeoAuthGetPasscord() );
		login_param.Add( "platform_code", ApplicationSettings.PLATFORM_CODE );

		AuthResultJson login_result = null;
		yield return StartCoroutine( post( PATH_LOGIN, login_param, ( _result ) => { login_result = _result; } ) );
		if( null == login_result )
		{
			yield break;
		}
		if( string.IsNullOrEmpty( login_result.token ) )
		{
			fail( ERROR_CODE_RESPONSE );
			yield break;
		}

		// A legacy token is saved only when the server sends a non-empty one; otherwise any stored
		// value is left alone.
		if( !string.IsNullOrEmpty( login_result.legacy_token ) )
		{
			Singleton<PlayerPrefsManager>.Instance.GeoAuthSaveLegacyToken( login_result.legacy_token );
		}
		// The token is set only at the very end, so on any failure it keeps its previous value.
		GarnorexToken	= login_result.token;
	}

	/// <summary>
	/// 認証サーバーへの送信( 失敗時は fail して null を返す )
	/// </summary>
	private IEnumerator post( string _path, Dictionary<string, string> _param, System.Action<AuthResultJson> _on_result )
	{
		AsyncLoadOperation operation = SingletonMonoBehaviour<HttpManager>.Instance.RequestPost( ApplicationSettings.AUTH_DOMAIN + _path, _param, HttpManager.ContentType.Text );
		// Polls once per frame until the HTTP operation reports done.
		while( !operation.IsDone )
		{
			yield return null;
		}

		if( null != operation.Error )
		{
			fail( ERROR_CODE_NETWORK );
			_on_result( null );
			yield break;
		}

		AuthResultJson result = null;
		try
		{
			// If the content is not a string, "as string" yields null. Any exception from parsing
			// is caught and treated the same as an unreadable body.
			result = JsonFx.Json.JsonReader.Deserialize<AuthResultJson>( operation.Content as string );
		}
		catch( System.Exception )
		{
			result = null;
		}

		if( null == result )
		{
			fail( ERROR_CODE_RESPONSE );
		}
		else if( !string.IsNullOrEmpty( result.error_code ) )
		{
			// A server-side error code becomes ErrorCode unchanged, and the result is nulled so
			// the caller stops just as it does for a network failure.
			fail( result.error_code );
			result = null;
		}
		_on_result( result );
	}

	private void fail( string _error_code )
	{
		// This only records the failure; IsDone is set afterwards by run_auth.
		IsFailed	= true;
		ErrorCode	= _error_code;
	}

	#endregion
}
