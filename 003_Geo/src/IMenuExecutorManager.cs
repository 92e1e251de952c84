// メニュースタックの管理
public interface IMenuExecutorManager
{
    // メニューを画面に立ち上げる
    void Execute(IMenuBehaviour _menu);

    // 現在のメニューを終了する
    bool CloseCurrentMenu();

    // メニュースタックを強制的に終了する
    void ForceCloseAll();
}
