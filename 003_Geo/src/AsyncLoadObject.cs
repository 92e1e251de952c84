/// <summary>
/// State of one asynchronous load, shared between the loader that fills it and the
/// AsyncLoadOperation handed to callers.
/// </summary>
public class AsyncLoadObject
{
	/// <summary>
	/// 進捗( 0～1 )
	/// </summary>
	public float		Progress { get; private set; }

	/// <summary>
	/// 読み込み完了したか
	/// </summary>
	public bool			IsDone { get; private set; }

	/// <summary>
	/// 読み込んだ内容
	/// </summary>
	public object		Content { get; private set; }

	/// <summary>
	/// エラー( 無ければ null )
	/// </summary>
	public ErrorInfo	Error { get; private set; }

	/// <summary>
	/// キャンセル要求( 読み込み側が見て止める )
	/// </summary>
	public bool			CancelReqeusted { get; set; }

	public void OnProgressUpdate( float _progress )
	{
		Progress = _progress;
	}

	public void OnSuccess( object _content )
	{
		Content		= _content;
		Progress	= 1.0f;
		IsDone		= true;
	}

	public void OnError( ErrorInfo _error )
	{
		Error = _error;
	}

	/// <summary>
	/// リセット
	/// </summary>
	public virtual void Reset()
	{
		Progress		= 0.0f;
		IsDone			= false;
		Content			= null;
		Error			= null;
		CancelReqeusted	= false;
	}
}
