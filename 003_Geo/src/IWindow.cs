// 画面上に表示される機能
public interface IWindow {
    // ダイアログ同士の優先度
    WindowPriority Priority { get; }

    // 操作を有効にする(入力ブロッカーの停止)
    bool IsEnableControll { get; }

    // Androidのハードキーイベントの戻るボタンを押したときの挙動
    void OnEscape();
}
