/// <summary>
/// Loads master data in two phases, startup and game start, each with a request, an attach step and
/// a done flag.
/// </summary>
public interface IMasterDataLoader
{
    // データのロードが終わっているかどうか
    bool IsLoadEndOnStartup { get; }
    bool IsLoadEndOnGameStart { get; }

    // マスターデータをリクエストする
    void RequestLoadOnStartup();
    void RequestLoadOnGameStart();

    // リクエストの結果を受け取り、メモリ上に展開する
    void AttachOnStartup();
    void AttachOnGameStart();
}
