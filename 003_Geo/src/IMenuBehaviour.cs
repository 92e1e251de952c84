using Geo.Common;
using UnityEngine;

// メニュー画面の抽象化
public interface IMenuBehaviour
{
    // メニューの階層情報
    MenuHierarchyType hierarchyType { get; }

    // 内部の更新処理
    void Update();

    // メニューが立ち上がった時の処理
    void OnExecute();

    // メニューの終了リクエストをする処理
    bool OnClose();

    // メニューを強制的に終了する処理
    void OnForceClose();

    // 呼び出し側からのサスペンド通知
    void OnSuspendMenu();

    // 呼び出し側からのサスペンド復帰
    void OnResumMenu();
}
