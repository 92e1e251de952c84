/// <summary>
/// Gives callers a handle on one HttpLoader request. RequestDownload sets the flag on the shared
/// HttpLoadObject that the loader's coroutine waits for, and Url reads through to the loader.
/// </summary>
public class HttpLoadOperation : AsyncLoadOperation
{
    HttpLoader http_loader;

    public HttpLoadOperation(HttpLoader _http_loader, HttpLoadObject _load_object) : base(_load_object)
    {
        http_loader = _http_loader;
    }

    /// <summary>
    /// ダウンロードリクエストを行ったか
    /// </summary>
    public bool IsRequestedDownload
    {
        get { return (load_object as HttpLoadObject).IsRequestedDownload; }
    }

    /// <summary>
    /// URL
    /// </summary>
    public string Url
    {
        get { return http_loader.Url; }
    }

    /// <summary>
    /// ダウンロードリクエスト
    /// </summary>
    public void RequestDownload()
    {
        (load_object as HttpLoadObject).IsRequestedDownload = true;
    }
}
