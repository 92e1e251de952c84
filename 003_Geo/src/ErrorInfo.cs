/*
 * Carries an ErrorCode with its detail and URL and turns it into dialog text through
 * TextDataManager. Codes map to error texts by member name, not by number, so a renamed or added
 * ErrorCode needs a matching WordsAndText.ErrorTextID member or it shows the Unknown text.
 */
using System;

/// <summary>
/// エラーの種類. 名前は WordsAndText.ErrorTextID に揃えてあり、各コードは同じ名前のエラーテキストを
/// 表示する。
/// </summary>
public enum ErrorCode
{
	Unknown = 0,
	GameUnknown,
	ServerUnknown,
	ResourceUnknown,
	ResourceNotFound,
	AssetBundleUnknown,
	AssetBundleCantReadInfo,
	AssetBundleCantReadManifest,
	AssetBundleInvalidResourcePath,
	AssetBundleResourceNotFound,
	HttpUnknown,
	HttpBadRequest,
	HttpUnauthorized,
	HttpForbidden,
	HttpNotFound,
	HttpMethodNotAllowed,
	HttpNotAcceptable,
	HttpRequestTimeout,
	HttpInternalServerError,
	HttpNotImplemented,
	HttpBadGateway,
	HttpServiceUnavailable,
	HttpGatewayTimeout,
	HttpCanceled,
	AuthUnknown,
	AuthCantLoginGarnorexAuth,
}

/// <summary>
/// エラー情報( タスクや読み込みが失敗した時に渡され、エラーダイアログの文言になる )
/// </summary>
public class ErrorInfo
{
	private ErrorCode error_code;
	// 開発用の詳細( ダイアログには出さない )
	private string detail;
	private string url;

	public ErrorInfo( ErrorCode _error_code, string _detail )
		: this( _error_code, _detail, string.Empty )
	{
	}

	public ErrorInfo( ErrorCode _error_code, string _detail, string _url )
	{
		error_code = _error_code;
		detail = _detail;
		url = _url;
	}

	/// <summary>
	/// ダイアログのタイトル
	/// </summary>
	public string GetErrorTitleMessage()
	{
		// The title is the same for every code.
		return Singleton<TextDataManager>.Instance.GetErrorText( WordsAndText.ErrorTextID.TitleError );
	}

	/// <summary>
	/// ダイアログの本文( コードと同名のエラー文言、無ければ Unknown )
	/// </summary>
	public string GetErrorMessage()
	{
		WordsAndText.ErrorTextID text_id;
		// TryParse matches names case-sensitively; HttpNotFound, for example, picks
		// ErrorTextID.HttpNotFound when that member exists.
		if( !Enum.TryParse( error_code.ToString(), out text_id ) )
		{
			text_id = WordsAndText.ErrorTextID.Unknown;
		}
		return Singleton<TextDataManager>.Instance.GetErrorText( text_id );
	}
}
