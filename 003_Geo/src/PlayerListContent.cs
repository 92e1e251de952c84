/*
 * Binds one reusable row of a scrolling player list to a PlayerListData: SetData fills the labels
 * and icon, or hides the row when given null, and wires the content and check buttons. Friend rows
 * show the login-status sprite; recently-played rows show the icon only when there is a common
 * friend. A tap on the row goes to the callback from RegisterCallback, while a tap on the check
 * button toggles the data's isChecked and reports it; both are ignored while item_scroll is
 * moving. Fields under the header may be left unset and are checked for null before use.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// プレイヤーリストコンテンツ
/// </summary>
public class PlayerListContent : MonoBehaviour
{
    // ********************************************************************************
    // Inspector用変数宣言
    // ********************************************************************************

    // アイテムリピートスクロール
    [SerializeField]
    private ItemReuseScroll     item_scroll;

    /// <summary>
    /// コンテンツボタン
    /// </summary>
    [SerializeField]
    private CommonButton        content_button;

    /// <summary>
    /// アイコン画像
    /// </summary>
    [SerializeField]
    private UnityEngine.UI.Image       icon_image;

    /// <summary>
    /// 名前ラベル
    /// </summary>
    [SerializeField]
    private UnityEngine.UI.Text        name_text;

    /// <summary>
    /// 詳細ラベル
    /// </summary>
    [SerializeField]
    private UnityEngine.UI.Text        detail_text;

    /// <summary>
    /// サーバーラベル
    /// </summary>
    [Header("以下NULLでも可とする")]
    [SerializeField]
    private UnityEngine.UI.Text        server_text;

    /// <summary>
    /// ログイン状態画像
    /// </summary>
    [SerializeField]
    private UnityEngine.UI.Image       login_state_image;

    /// <summary>
    /// ログイン状態ラベル
    /// </summary>
    [SerializeField]
    private UnityEngine.UI.Text        login_state_text;

    /// <summary>
    /// 選択ボタン
    /// </summary>
    [SerializeField]
    private CommonButton        check_button;

    /// <summary>
    /// 選択画像
    /// </summary>
    [SerializeField]
    private UnityEngine.UI.Image       check_image;

    // ********************************************************************************
    // 変数宣言
    // ********************************************************************************

    /// <summary>
    /// コンテンツボタンの選択時のコールバック
    /// </summary>
    private Func<PlayerListData, bool> select_content_button_callback;

    /// <summary>
    /// チェックボタンの選択時のコールバック
    /// </summary>
    private Action<PlayerListData> select_check_button_callback;

    /// <summary>
    /// 有効かどうか
    /// </summary>
    private bool                    is_enable;
    
    /// <summary>
    /// ログアウト中の状態画像の色
    /// </summary>
    private readonly Color LOGOUT_STATE_BASE_COLOR = new Color32 (115, 110, 100, 104);
    
    /// <summary>
    /// ログイン中の状態画像の色
    /// </summary>
    private readonly Color LOGIN_STATE_BASE_COLOR = new Color32 (65, 95, 45, 104);

    // ********************************************************************************
    // プロパティ宣言
    // ********************************************************************************

    /// <summary>
    /// プレイヤーリストデータ　プロパティ
    /// </summary>
    public PlayerListData playerListData{ get; private set; }

    // ********************************************************************************
    // プログラム
    // ********************************************************************************

    /// <summary>
    /// コールバックの登録
    /// </summary>
    /// <param name="_select_content_callback">選択したコンテンツのコールバック</param>
    /// <param name="_select_check_callback">選択したチェックボタンのコールバック</param>
    public void RegisterCallback(Func<PlayerListData, bool> _select_content_callback, Action<PlayerListData> _select_check_callback)
    {
        // Both callbacks are replaced together; either may be null and is then skipped.
        select_content_button_callback = _select_content_callback;
        select_check_button_callback = _select_check_callback;
    }

    /// <summary>
    /// プレイヤーのデータ
    /// </summary>
    public void SetData(PlayerListData _data)
    {
        // Stored even when null, so the handlers pass null to the content callback for an empty
        // row.
        playerListData = _data;

        // データがあるかどうかで表示を切り替える
        var _is_active = ( null != _data );
        // The row is hidden for null data, and SetActive is called only when the active state
        // actually changes.
        if ( gameObject.activeSelf != _is_active ) {
            gameObject.SetActive ( _is_active );
        }

        // データがnullの場合は抜ける
        if ( _data == null ) {

            // 各種ボタンを登録する
            content_button.SetResponse (on_select_content_button);
            // Buttons are still wired for a hidden row before returning.
            content_button.SetDestinationColor ();
            
            if ( null != check_button ) {
                check_button.SetResponse (on_select_check_button);
            }

            return;
        }

        // Only the icon differs by type; every field below is written the same way for both.
        switch ( _data.currentType )
        {
        case PlayerListData.DataType.Friend:
            friend_setting(_data);
            break;

        case PlayerListData.DataType.PlayedHistory:
            played_history_setting (_data);
            break;
        }

        // ログインの有無に関わらずすべて書き込むもの
        name_text.text = _data.playerName;

        // 特定のNULLでも可とするテキスト
        if ( null != server_text ) {
            server_text.text = _data.serverName;
        }
        
        if ( null != login_state_text ) {
            login_state_text.text = _data.loginStateText;
        }
        
        if ( null != login_state_image ) {
            
            // ログアウト状態だった場合の画像の色を変える
            if ( _data.friendStatus == Geo.Common.GameParameter.LoginCondition.Logout ) {
                // Entries without friend details report Logout, so recently-played rows always get
                // the logout color.
                login_state_image.color = LOGOUT_STATE_BASE_COLOR;
            } else {
                login_state_image.color = LOGIN_STATE_BASE_COLOR;
            }
        }

        detail_text.text = _data.detailText;
        
        if ( null != check_image ) {
            // Shows the stored check state, so a reused row does not keep the mark from its
            // previous data.
            check_image.gameObject.SetActive ( _data.isChecked );
        }

        // 各種ボタンを登録する
        content_button.SetResponse (on_select_content_button);
        content_button.SetDestinationColor ();

        if ( null != check_button ) {
            check_button.SetResponse (on_select_check_button);
        }
    }

    /// <summary>
    /// フレンド登録時の表示設定
    /// </summary>
    /// <param name="_data">プレイヤーリストのデータ</param>
    private void friend_setting(PlayerListData _data)
    {
        // ログイン状態画像
        icon_image.gameObject.SetActive ( true );
        // The sprite comes from the same friendStatus used for the state color below.
        icon_image.sprite = SingletonMonoBehaviour<UIManager>.Instance.BtlSpriteManager.FriendStatusSprite ( _data.friendStatus );
    }

    /// <summary>
    /// 最近遊んだ人の時の表示設定
    /// </summary>
    /// <param name="_data">プレイヤーリストのデータ</param>
    private void played_history_setting(PlayerListData _data)
    {
        // 共通フレンドの状態画像表示
        icon_image.gameObject.SetActive ( _data.hasCommonFriend );
    }

    /// <summary>
    /// 有効か無効か
    /// </summary>
    /// <param name="_is_enable">有効な場合はtrue、無効な場合はfalse</param>
    public void SetEnable(bool _is_enable)
    {
        if (_is_enable) {
            content_button.SetResponse (on_select_content_button);

            if ( null != check_button ) {
                check_button.SetResponse (on_select_check_button);
            }
        } else {
            // Disabled: the content button stops responding and gets its target color, while the
            // check button only stops responding.
            content_button.SetNonResponse ();
            content_button.SetDestinationColor ();

            if ( null != check_button ) {
                check_button.SetNonResponse ();
            }
        }

        // Remembered so that a tap made during scrolling can restore this state.
        is_enable = _is_enable;
    }

    /// <summary>
    /// コンテンツボタンを選択したイベント
    /// </summary>
    private void on_select_content_button()
    {
        // スクロール中は何もしない
        if (item_scroll.isScrollMove) {
            // A tap while scrolling only re-applies the stored enabled state, registering or
            // clearing the responses, and calls no callback.
            SetEnable (is_enable);
            return;
        }

        // コールバックが存在すれば、呼ぶ
        if(select_content_button_callback != null) {
            // The callback's bool result is not used here.
            select_content_button_callback(playerListData);
        }
    }

    /// <summary>
    /// チェックボタンを選択したイベント
    /// </summary>
    private void on_select_check_button()
    {
        // 選択ボタンと選択画像がnullの場合は抜ける
        if ( null == check_button || null == check_image ) {
            // Rows that lack either check part do nothing.
            return;
        }
        
        // Re-registered before the scroll check, so the button keeps its handler even when the tap
        // is ignored.
        check_button.SetResponse (on_select_check_button);

        if (item_scroll.isScrollMove) {
            return;
        }
        
        if (playerListData != null) {
            // Toggles first, so both the image and the callback see the new value.
            playerListData.OnCheckToggle ();
            
            // 選択画像を切り替える
            check_image.gameObject.SetActive (playerListData.isChecked);

            // コールバックが存在すれば、呼ぶ
            if(select_check_button_callback != null) {
                select_check_button_callback(playerListData);
            }
        }
    }
}
