/*
 * Runs the character-select scene's setup and teardown as coroutines. Setup goes in a fixed order,
 * each step waiting frame by frame: refresh the virtual money, log in and enter the world,
 * optionally run the Xigncode check, create the scene, comm and shadow managers, and request the
 * retained-player data. It then polls initialize until every load is ready. Teardown hands control
 * back to the game's player if a character was chosen, then deletes the managers created here.
 */
using UnityEngine;
using WordsAndText;
using Geo;
using Garnorex.Network;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;

//------------------------------------------------------------------------------
internal sealed class SceneCharaSelect : SceneInfo
{
    //------------------------------------------------------------------
    #region constructor

    #endregion


    //------------------------------------------------------------------
    #region private methods


    //! 初期化コルーチン
    protected override IEnumerator InitializeCoroutine()
    {
        #region 最新の仮想通貨を入手
        // Set by the refresh callback; the returned amount is not used here, only completion is
        // awaited.
        bool _is_finish_get_virtual_money = false;
        AccountManager.Instance.RefreshVirtualMoney((int _virtual_money) =>
        {
            _is_finish_get_virtual_money = true;
        });
        while (!_is_finish_get_virtual_money)
        {
            yield return null;
        }
        #endregion
        #region ワールドマネージャ参加
        // Holds the rest of setup until the login has also entered the world.
        NetworkManager.Instance.RequestLogin();
        while (!NetworkManager.Instance.isLoginAndWorldEntered) {
            yield return null;
        }
        #endregion
        #region XIGNCODE初期化・認証
        if (SysManager.IsEnableXIGNCODE)
        {
            PluginUtility.Plugin().Xigncode_SetUserInfo(AuthManager.Instance.GarnorexID);
            AuthManager.Instance.Xigncode_Check();
            while (!AuthManager.Instance.XigncodeIsDone)
            {
                // On failure, an error dialog appears whose Close button quits the application.
                // yield break ends setup here, so none of the managers below are created.
                if (AuthManager.Instance.XigncodeIsFailed)
                {
                    var param_dialog = new DialogBoxParameter(Singleton<TextDataManager>.Instance.GetErrorText(WordsAndText.ErrorTextID.TitleAuthError), AuthManager.Instance.XigncodeErrorCode);
                    param_dialog.AddButtonParameter(Singleton<TextDataManager>.Instance.GetChoiceText(WordsAndText.ChoiceTextID.Close),
                        delegate()
                        {
                            Application.Quit();
                        }, false);

                    ErrorDialogManager.Instance.CreateDialogBox(param_dialog);
                    yield break;
                }
                yield return null;
            }
        }
        #endregion
        #region SceneManager作成＆増えたプレイヤーの描画情報リクエスト
        SingletonDeletableMonoBehaviour<CharaSelectSceneManager>.CreateInstance();

        #region Manager作成・キャラセレ用初期化
        SingletonDeletableMonoBehaviour<CharaSelectCommManager>.CreateInstance();
        SingletonDeletableMonoBehaviour<ShadowManager>.CreateInstance();

        #endregion
        #region 増えたプレイヤー情報を受け取る受信情報領域を作り、リクエスト
        // Marks the retained-player data dirty, then requests it; initialize waits on
        // isReceivedRetainPlayerAll before starting the scene.
        CharaSelectCommManager.Instance.SetDirtyRetainPlayerAll();
        CharaSelectCommManager.Instance.RequestRetainPlayerAll();
        #endregion
        #endregion
        #region 初期化待ち
        // initialize is called once per frame until it returns true.
        while (!initialize()) {
            yield return null;
        }
        #endregion
    }

    //! 初期化の処理
    private bool initialize()
    {
        #region SceneManager初期化
        // Each check returns false to retry next frame. The scene manager must exist, the item
        // master and scene loads must be done, and the retained-player data must be received.
        if (!SingletonDeletableMonoBehaviour<CharaSelectSceneManager>.IsEntityInstance) {
            return false;
        }
        #endregion
        #region 他ロード待ち
        if (!ItemMasterDataManager.Instance.isReady) {
            return false;
        }
        if (!SingletonDeletableMonoBehaviour<CharaSelectSceneManager>.Instance.isLoadEnd) {
            return false;
        }
        #endregion

        #region 情報が揃うまで待ち
        if (!SingletonDeletableMonoBehaviour<CharaSelectCommManager>.Instance.isReceivedRetainPlayerAll) {
            return false;
        }
        #endregion

        #region キャラセレシーン開始
        // Reached only when every check passes. The calling loop stops on true, so
        // BeginSceneChange runs once.
        SingletonDeletableMonoBehaviour<CharaSelectSceneManager>.Instance.BeginSceneChange();
        #endregion

        return true;
    }

    //! 終了処理
    protected override IEnumerator FinalizeCoroutine()
    {
        // キャラ作成画面のキャンセルで他シーンに移行する場合、自キャラを装備状態にして表示する
        if(SingletonDeletableMonoBehaviour<CharaSelectSceneManager>.IsEntityInstance)
        {
            // Control is attached and the mannequin hidden only when a character was selected,
            // before the scene manager's objects are destroyed.
            if( SingletonDeletableMonoBehaviour<CharaSelectSceneManager>.Instance.isPlayerSelectComp )
            {
                SingletonMonoBehaviour<GameManager>.Instance.AttachControllPlayer();
                SingletonMonoBehaviour<GameManager>.Instance.mannequin.SetVisible(false, false);
            }
        
            SingletonDeletableMonoBehaviour<CharaSelectSceneManager>.Instance.DestroyAll();
            SingletonDeletableMonoBehaviour<CharaSelectSceneManager>.DeleteInstance();
        }

        // These two managers are deleted even when the scene manager no longer exists.
        SingletonDeletableMonoBehaviour<CharaSelectCommManager>.DeleteInstance();
        SingletonDeletableMonoBehaviour<ShadowManager>.DeleteInstance();

        yield break;
    }

    #endregion
}
