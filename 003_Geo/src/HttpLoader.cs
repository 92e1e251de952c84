using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class HttpLoader
{
    /// <summary>
    /// Measured in real time from the last progress change, so a slow download that keeps moving
    /// never times out.
    /// </summary>
    const float TimeOutSeconds = 40.0f;
    /// <summary>
    /// retry_count is incremented before this comparison and is shared by errors and timeouts, so
    /// at most three WWW attempts run: failures one and two restart the request, and failure three
    /// gives up.
    /// </summary>
    const float AutoRetryCount = 3.0f;

    /// <summary>
    /// Progress seen on the previous poll; an unchanged value is what lets the timeout check run.
    /// </summary>
    float last_progress;

    HttpLoadObject load_object;

    string url;
    WWW www;
    Dictionary<string, string> post_params;
    bool use_cache;
    Hash128 hash;
    HttpManager.ContentType content_type;
    float start_time;
    int retry_count = 0;
    
    public HttpLoader()
    {
    }

    /// <summary>
    /// ロード中か
    /// </summary>
    public bool IsLoading { get; private set; }

    /// <summary>
    /// URL
    /// </summary>
    public string Url
    {
        get { return url; }
    }

    /// <summary>
    /// GETリクエスト
    /// </summary>
    public static HttpLoadOperation RequestGet(string _url, HttpManager.ContentType _content_type)
    {
        HttpLoader http_loader = new HttpLoader();
        http_loader.url = _url;
        http_loader.content_type = _content_type;
        http_loader.load_object = new HttpLoadObject();
        SysManager.AddFiber(http_loader.update_coroutine());
        return new HttpLoadOperation(http_loader, http_loader.load_object);
    }

    /// <summary>
    /// POSTリクエスト
    /// </summary>
    public static HttpLoadOperation RequestPost(string _url, HttpManager.ContentType _content_type, Dictionary<string, string> _post_params)
    {
        HttpLoader http_loader = new HttpLoader();
        http_loader.url = _url;
        http_loader.content_type = _content_type;
        http_loader.post_params = _post_params;
        http_loader.load_object = new HttpLoadObject();
        SysManager.AddFiber(http_loader.update_coroutine());
        return new HttpLoadOperation(http_loader, http_loader.load_object);
    }

    /// <summary>
    /// キャッシュ or ダウンロード
    /// </summary>
    public static HttpLoadOperation RequestDownloadFromCacheOrDownloads(string _url, HttpManager.ContentType _content_type, Hash128 _hash, uint _crc)
    {
        HttpLoader http_loader = new HttpLoader();
        http_loader.url = _url;
        http_loader.content_type = _content_type;
        http_loader.hash = _hash;
        http_loader.use_cache = true;
        http_loader.load_object = new HttpLoadObject();
        SysManager.AddFiber(http_loader.update_coroutine());
        return new HttpLoadOperation(http_loader, http_loader.load_object);
    }

    /// <summary>
    /// the update coroutine of the http loader
    /// </summary>
    IEnumerator update_coroutine()
    {
        // Both conditions must hold before starting: the download flag, which HttpManager sets
        // when a connection slot is free, and cache readiness.
        while (!load_object.IsRequestedDownload || !is_cache_ready()) {
            if (load_object.CancelReqeusted) {
                on_canceled();
                yield break;
            }
            yield return null;
        }

        // Returning only after the first WWW is running means a retry inside update_download
        // reuses this same coroutine.
        if (!start_www()) {
            on_error("Can't start www", null);
            yield break;
        }

        while (update_download()) {
            yield return null;
        }
    }

    /// <summary>
    /// update the load object of the http loader
    /// </summary>
    bool update_download()
    {
        var progress = www.progress;
        load_object.OnProgressUpdate(progress);

        // The error is checked before isDone, so a request that finished with an error is treated
        // as an error, not a success.
        if (!string.IsNullOrEmpty(www.error)) {

            // エラー時は例外的にヘッダが必要
            Dictionary<string, string> header = null;
            // Response headers are read only when the request is done; otherwise the error is
            // classified without a status code.
            if (www.isDone)
            {
                header = www.responseHeaders;
            }

            // The error text is read before retry_download, because that call disposes the current
            // WWW and sets it to null.
            var error = www.error;
            if (retry_download()) {
                return true;
            }
            on_error(error,header);
            return false;
        }

        if (www.isDone) {
            finish_download(true, null);
            return false;
        }

        // Cancel is checked after completion, so a request that finished in the same frame is
        // still delivered as a success.
        if (load_object.CancelReqeusted) {
            on_canceled();
            return false;
        }

        // Any progress change restarts the 40-second window; only a stall long enough reaches the
        // retry or timeout path.
        if (last_progress != progress) {
            last_progress = progress;
            reset_timeout();
        } else if (is_timeout()) {
            if (retry_download()) {
                return true;
            }
            on_timeout();
            return false;
        }

        return true;
    }

    /// <summary>
    /// retry the download of the www
    /// </summary>
    bool retry_download()
    {
        // The old WWW is disposed even when no retry follows, so the caller must already hold the
        // error text.
        finish_www();

        retry_count++;
        if (retry_count >= AutoRetryCount) {
            return false;
        }
        
        if (!start_www()) {
            return false;
        }
        
        return true;
    }

    /// <summary>
    /// on error
    /// </summary>
    void on_error(string _error, Dictionary<string, string> responce_header)
    {
        finish_download(false, generate_error_info_from_www(_error,responce_header));
    }

    /// <summary>
    /// on canceled
    /// </summary>
    void on_canceled()
    {
        finish_download(false, new ErrorInfo(ErrorCode.HttpCanceled, "canceled"));
    }

    /// <summary>
    /// on timeout
    /// </summary>
    void on_timeout()
    {
        finish_download(false, new ErrorInfo(ErrorCode.HttpRequestTimeout, "timeout", url));
    }

    /// <summary>
    /// is cache ready
    /// </summary>
    bool is_cache_ready()
    {
        // Requests that do not use the cache never wait for Caching.ready.
        return !use_cache || Caching.ready;
    }

    /// <summary>
    /// finish download
    /// </summary>
    void finish_download(bool _is_done, ErrorInfo _error)
    {
        if (_is_done) {
            // The content is taken from the WWW before finish_www disposes it.
            load_object.OnSuccess(set_content_from_www_by_content_type(www, content_type));
            finish_www();			
		} else if(_error != null){
            load_object.OnError(_error);
            // With a null error this method does nothing, leaving the WWW open.
            finish_www();
		} else {
            // Noop.
        }
	}

	/// <summary>
	/// reset timeout
	/// </summary>
	void reset_timeout() {
		start_time = Time.realtimeSinceStartup;
	}

	/// <summary>
	/// is timeout
	/// </summary>
    bool is_timeout()
    {
        if (null == www) {
            return false;
        }
        // A request whose progress has not changed can time out. For example, last progress at 100 s
        // with no change since, it expires at 140 s.
        return Time.realtimeSinceStartup >= start_time + TimeOutSeconds;
    }

	/// <summary>
	/// start www
	/// </summary>
    bool start_www()
	{
		// Each attempt gets a new timeout window and starts again from zero progress.
		reset_timeout();

		// The cache path takes precedence; post_params is used only for non-cached requests, and a
		// GET is sent when it is null.
		if (use_cache) {
			www = WWW.LoadFromCacheOrDownload(url, hash);
		} else if (null != post_params) {
			www = new WWW(url, create_www_form_from_post_params(post_params));
		} else {
			www = new WWW(url);
		}
		if (null == www) {
			return false;
		}

		last_progress = 0.0f;

		return true;
	}

	/// <summary>
	/// finish www
	/// </summary>
	void finish_www()
	{
		if (null == www) {
			return;
		}

		// After an error, any asset bundle the WWW produced is unloaded with Unload(false) before
		// the WWW is disposed; successful bundles are left to the load object.
		if (!string.IsNullOrEmpty(www.error)) {
			AssetBundle assetbundle = www.assetBundle;
			if (null != assetbundle) {
				assetbundle.Unload(false);
				assetbundle = null;
			}
		}

		www.Dispose();
		www = null;
	}

	/// <summary>
	/// create www from post params
	/// </summary>
    WWWForm create_www_form_from_post_params(Dictionary<string,string> _post_params)
	{
		WWWForm wwwform = new WWWForm();
		foreach (KeyValuePair<string,string> pair in post_params) {
			wwwform.AddField(pair.Key, pair.Value);
		}

		return wwwform;
	}

	/// <summary>
	/// set content from www
	/// </summary>
    object set_content_from_www_by_content_type(WWW _www, HttpManager.ContentType _content_type)
	{
		// Content types outside the enum's four known values produce null content, as None does.
		switch (content_type) {
			case HttpManager.ContentType.None:
				return null;

			case HttpManager.ContentType.Text:
				return _www.text;

			case HttpManager.ContentType.Bytes:
				return _www.bytes;

			case HttpManager.ContentType.AssetBundle:
				return _www.assetBundle;

			default:
				return null;
		}
	}
	
    ErrorInfo generate_error_info_from_www(string _error_text, Dictionary<string, string> _responce_header)
    {
		// Empty error text yields null, which makes finish_download a no-op.
		if (string.IsNullOrEmpty(_error_text)) {
            return null;
		}

        ErrorCode error_code = ErrorCode.HttpUnknown;

        if(null == _responce_header)
		{
            return new ErrorInfo(error_code, _error_text, url);
        }

        // STATUSからステータスコード取得
        string status_text;
        if(!_responce_header.TryGetValue("STATUS",out status_text) || string.IsNullOrEmpty(status_text))
        {
            return new ErrorInfo(error_code, _error_text, url);
        }

        // STATUSの解析
        var status_tokens = status_text.Split(new char[] { ' ' });
        if (3 > status_tokens.Length)
        {
            return new ErrorInfo(error_code, _error_text, url);
        }

        int status_code;
        if (!int.TryParse(status_tokens[1], out status_code))
        {
            return new ErrorInfo(error_code, _error_text, url);
        }

        // 該当コード分岐
        switch (status_code)
        {
            case 400:        error_code = ErrorCode.HttpBadRequest;                break;
            case 401:        error_code = ErrorCode.HttpUnauthorized;              break;
            case 403:        error_code = ErrorCode.HttpForbidden;                 break;
            case 404:        error_code = ErrorCode.HttpNotFound;                  break;
            case 405:        error_code = ErrorCode.HttpMethodNotAllowed;          break;
            case 406:        error_code = ErrorCode.HttpNotAcceptable;             break;
            case 408:        error_code = ErrorCode.HttpRequestTimeout;            break;
            case 500:        error_code = ErrorCode.HttpInternalServerError;       break;
            case 501:        error_code = ErrorCode.HttpNotImplemented;            break;
            case 502:        error_code = ErrorCode.HttpBadGateway;                break;
            case 503:        error_code = ErrorCode.HttpServiceUnavailable;        break;
            case 504:        error_code = ErrorCode.HttpGatewayTimeout;            break;
            default:         error_code = ErrorCode.HttpUnknown;                   break;
        }
        
        return new ErrorInfo(error_code, _error_text, url);
    }
}
