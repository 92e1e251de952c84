public class HttpLoadObject : AsyncLoadObject
{

    /// <summary>
    /// アセットバンドルのダウンロードリクエスト済みか
    /// </summary>
    public bool IsRequestedDownload { get; set; }

    /// <summary>
    /// リセット
    /// </summary>
    public override void Reset()
    {
        base.Reset();
        // Clears the flag so a reused object waits for HttpManager's go-ahead again.
        IsRequestedDownload = false;
    }
}
