/*
 * Popup for one recently-played player: it shows the name, level, reason text and a common-friend
 * icon, and offers Friend Request and Mail buttons plus a close button. Awake wires the button row
 * once to on_select_button. Show fills the view, rebuilds the buttons, shows the popup and fade,
 * and takes focus. Every choice, including close and escape, hides the window and then passes the
 * ButtonType to the single callback from RegisterFinishEvent.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 最近遊んだ人ウィンドウクラス
/// </summary>
public class PlayedHistoryWindow : MonoBehaviour, IWindow
{
    // ********************************************************************************
    // Inspector用変数宣言
    // ********************************************************************************

    /// <summary>
    /// プレイヤー名ラベル
    /// </summary>
    [SerializeField]
    private UnityEngine.UI.Text name_text;

    /// <summary>
    /// レベルラベル
    /// </summary>
    [SerializeField]
    private UnityEngine.UI.Text level_text;

    /// <summary>
    /// 共通フレンド画像
    /// </summary>
    [SerializeField]
    private UnityEngine.UI.Image icon_image;

    /// <summary>
    /// 詳細テキストラベル
    /// </summary>
    [SerializeField]
    private UnityEngine.UI.Text detail_text;
    
    /// <summary>
    /// ウィンドウボタン
    /// </summary>
    [SerializeField]
    private CommunityWindowButtons window_buttons;

    /// <summary>
    /// 閉じるボタン
    /// </summary>
    [SerializeField]
    private CommonButton close_button;

    /// <summary>
    /// ポップアップウィンドウ
    /// </summary>
    [SerializeField]
    private PopUpWindow popup_window;

    /// <summary>
    /// 背景フェードフィルタ
    /// </summary>
    [SerializeField]
    private UIBackFadeFilter back_fade;

    // ********************************************************************************
    // 変数宣言
    // ********************************************************************************

    /// <summary>
    /// 終了時のコールバック
    /// </summary>
    private PlayedHistoryWindow.FinishCallback  finish_callback;

    // ********************************************************************************
    // プログラム
    // ********************************************************************************

    /// <summary>
    /// Awake処理
    /// </summary>
    private void Awake()
    {
        // Row buttons report ButtonType values as ints, set in button_setting, and
        // on_select_button casts them back.
        window_buttons.RegisterEvent (on_select_button);
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public void Initialize()
    {
        // Hides without animation and without calling WindowFocusManager.
        popup_window.HideImmediately ();
        back_fade.SetVisibleImmediate (false);
    }

    /// <summary>
    /// 終了時のコールバックを登録する
    /// </summary>
    /// <param name="_callback">Callback event</param>
    public void RegisterFinishEvent(FinishCallback _callback)
    {
        // Replaces any earlier receiver; PlayedHistoryMenu re-registers on each of its Show calls.
        finish_callback = _callback;
    }

    /// <summary>
    /// ウィンドウを表示する
    /// </summary>
    /// <param name="_data">最近遊んだ人の詳細データのクラス</param>
    public void Show(PlayedHistoryDetailData _data)
    {
        // データがnullの場合は抜ける
        if ( _data == null ) {
            // A null entry leaves the window hidden and focus untouched.
            return;
        }

        // ギルドオーナーかどうか
        bool _is_guild_owner = false;

        // テキストを最新の情報に書き換える
        name_text.text = _data.Name;
        // Localized level prefix with the number appended, e.g. prefix text followed by 12.
        level_text.text = 
            Singleton<TextDataManager>.Instance.GetMenuTextData (WordsAndText.MenuTextID.MainStatus_Lv)
            + _data.Level;
        detail_text.text = _data.detailText;

        // 共通フレンドがいるかどうかを取得する
        icon_image.gameObject.SetActive (_data.hasCommonFriend);

        button_setting ( _is_guild_owner );

        window_buttons.SetEnable (true, true);

        popup_window.Show();
        back_fade.SetVisible (true);
        Singleton<WindowFocusManager>.Instance.OpenWindow (this);
    }

    /// <summary>
    /// ボタンの設定
    /// </summary>
    /// <param name="_guild_owner">ギルドオーナーかどうか</param>
    private void button_setting(bool _guild_owner)
    {
        List<CommunityWindowButtons.ButtonParameter> _list = new List<CommunityWindowButtons.ButtonParameter> ();
        
        // Two entries, FriendRequest then Mail, both flagged true and rebuilt on every Show.
        _list.Add (new CommunityWindowButtons.ButtonParameter ((int)ButtonType.FriendRequest, 
            Singleton<TextDataManager>.Instance.GetChoiceText(WordsAndText.ChoiceTextID.FriendRequest), true));
        _list.Add (new CommunityWindowButtons.ButtonParameter ((int)ButtonType.Mail, 
            Singleton<TextDataManager>.Instance.GetChoiceText(WordsAndText.ChoiceTextID.SendMail), true));
        
        window_buttons.InitializeSetting (_list.ToArray (), CommunityWindowButtons.PositionType.Default);

        // The close button reports ButtonType.Close through the same path as the row buttons.
        close_button.SetResponse(() => {
            on_select_button ( (int)ButtonType.Close );
        });
        close_button.SetDestinationColor ();
    }

    /// <summary>
    /// 非表示
    /// </summary>
    private void hide()
    {
        popup_window.Hide();
        back_fade.SetVisible(false);
        Singleton<WindowFocusManager>.Instance.CloseWindow (this);
    }

    /// <summary>
    /// ボタン選択時の処理
    /// </summary>
    /// <param name="_button_type_number">ボタンタイプ</param>
    private void on_select_button(int _button_type_number)
    {
        // The window is hidden and out of focus before the callback runs; unlike FriendWindow no
        // sound plays here, and PlayedHistoryMenu plays its own sound for the friend request.
        hide ();

        if (finish_callback != null) {
            finish_callback.Invoke ((ButtonType)_button_type_number);
        }
    }

    /// <summary>
    /// ボタンの種類
    /// </summary>
    public enum ButtonType
    {
        FriendRequest,              // フレンドリクエスト
        GuildInvite,                // 団体招待
        Mail,                       // メール
        Block,                      // ブロック
        Close                       // 閉じる
    }

    /// <summary>
    /// 終了時に呼ばれるコールバック関数の定義
    /// </summary>
    /// <param name="_button_type">押されたボタンの種類</param>
    public delegate void FinishCallback(ButtonType _button_type);
    
    
    /// <summary>
    /// Priority
    /// </summary>
    public WindowPriority Priority
    {
        get { return WindowPriority.CommunityMenuPlayedHistory; }
    }
    
    
    /// <summary>
    /// IsEnableControll
    /// </summary>
    public bool IsEnableControll
    {
        // Controllable exactly while the popup is shown.
        get { return popup_window.isShow; }
    }
    
    /// <summary>
    /// OnEscape
    /// </summary>
    public void OnEscape()
    {
        // Escape is reported as Close, which the menu turns back into list selection.
        on_select_button ((int)ButtonType.Close);
    }
}
