/*
 * Prepares the main menu scene. If the player has no HP, it first refreshes the player status from
 * the server. It then attaches player control, hides the mannequin and waits for the field and
 * world-map masters. The menu manager is created and loaded only if none exists yet. Teardown
 * waits for the server comm managers to finalize before stopping music and destroying the menu
 * manager.
 */
using UnityEngine;
using System.Collections;
using Geo;
using System.Collections.Generic;

//------------------------------------------------------------------------------
internal sealed class SceneMainMenu : SceneInfo
{
    //
    //--------------------------------------------------------------------------
    #region constructor

    #endregion

    //
    //--------------------------------------------------------------------------
    #region private methods

    //! 初期化コルーチン
    protected override IEnumerator InitializeCoroutine()
    {
        // HP of zero or below triggers a status refresh, which needs a world connection, so login
        // is awaited first.
        if (SingletonMonoBehaviour<PlayerStatusManager>.Instance.currentHP <= 0)
        {
            while (!NetworkManager.Instance.isLoginAndWorldEntered) {
                yield return null;
            }

            PlayerStatusManager.Instance.RequestRefleshStatus();

            while (!PlayerStatusManager.Instance.isRequestReceive)
            {
                yield return null;
            }
        }

        SingletonMonoBehaviour<GameManager>.Instance.AttachControllPlayer();
        SingletonMonoBehaviour<GameManager>.Instance.mannequin.SetVisible(false, false);

        // メインメニュー用マスタ読み込み待機
        while (!Singleton<FieldDataManager>.Instance.isReady) {
            yield return null;
        }
        while (!MasterDataManager.worldmapData.isReady) {
            yield return null;
        }

        // An existing MainMenuManager is reused and StartLoad is skipped, but isLoadEnd is still
        // awaited and InitializeLoadEnd still runs.
        if (!SingletonDeletableMonoBehaviour<MainMenuManager>.IsEntityInstance)
        {
            SingletonDeletableMonoBehaviour<MainMenuManager>.CreateInstance();
            SingletonDeletableMonoBehaviour<MainMenuManager>.Instance.StartLoad();
        }
        while (!SingletonDeletableMonoBehaviour<MainMenuManager>.Instance.isLoadEnd) {
            yield return null;
        }

        SingletonDeletableMonoBehaviour<MainMenuManager>.Instance.InitializeLoadEnd();
        SingletonDeletableMonoBehaviour<MainMenuManager>.Instance.PlayDefaultBGM();
    }

    //! 終了処理
    protected override IEnumerator FinalizeCoroutine()
    {
        // Each comm manager is polled until isFinalized, and only if it exists.
        if (SingletonDeletableMonoBehaviour<ServerStateCommManager>.IsEntityInstance) {
            while (!SingletonDeletableMonoBehaviour<ServerStateCommManager>.Instance.isFinalized) {
                yield return 0.1f;
            }
        }
        if (SingletonDeletableMonoBehaviour<ServerMoveCommManager>.IsEntityInstance) {
            while (!SingletonDeletableMonoBehaviour<ServerMoveCommManager>.Instance.isFinalized) {
                yield return 0.1f;
            }
        }
        if (SingletonDeletableMonoBehaviour<MainMenuManager>.IsEntityInstance)
        {
            // Stops the BGM and destroys the manager's objects before destroying the manager's own
            // GameObject.
            SingletonDeletableMonoBehaviour<MainMenuManager>.Instance.StopBGM();
            SingletonDeletableMonoBehaviour<MainMenuManager>.Instance.DestroyAll();
            GameObject.Destroy(SingletonDeletableMonoBehaviour<MainMenuManager>.Instance.gameObject);
        }
    }

    #endregion
}
