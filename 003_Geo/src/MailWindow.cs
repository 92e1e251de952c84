/*
 * Drives a popup mail window in three modes: reading a received mail, viewing a sent mail, and
 * composing a new mail or a reply. ShowMailInbox, ShowMailOutbox and ShowSendMail load the shared
 * fields (subject, body, address, reply ID, mail type, callbacks) and open the window. Button
 * presses come back through on_select_button_event, which opens confirmation message boxes whose
 * choices lead to server requests. Each request sets is_connecting, which blocks focus control,
 * and its response handler clears it, shows a result box and usually ends in
 * set_state(State.Finish), which runs the caller's finish callback once. Status changes on a
 * received mail are reported back through the ChangeMailStatusCallback given to ShowMailInbox.
 */
using UnityEngine;
using UI = UnityEngine.UI;
using System;
using System.Collections.Generic;
using WordsAndText;
using Geo.Common;
using Geo.Common.GameParameter;
using Geo.Common.Packet;

/// <summary>
/// メールウィンドウ
/// </summary>
public class MailWindow : MonoBehaviour, IWindow
{
    /// <summary> 状態 </summary>
    private enum State
    {
        /// <summary>
        /// Buttons are enabled only in Select. None, MessageWindow and Connection all leave them
        /// disabled, and Finish is passed straight through to None after the finish callback runs.
        /// </summary>
        None,
        Select,				// 選択中
        MessageWindow,		// メッセージウィンドウ中
        Connection,			// 通信中
        Finish,				// ウィンドウ終了
    }

    // 定数 //

    /// <summary> テキストカラー </summary>
    private static readonly Color NO_TEXT_COLOR = new Color32(0xff, 0xf5, 0xb9, 0xff);
    /// <summary>
    /// Placeholder prompts use NO_TEXT_COLOR, while real subject and body text use these two
    /// colors, so the color shows whether a label still holds the default prompt.
    /// </summary>
    private static readonly Color SUBJECT_TEXT_COLOR = new Color32(0xff, 0xe1, 0x69, 0xff);
    private static readonly Color MAIN_TEXT_COLOR = new Color32(0xff, 0xff, 0xff, 0xff);

    // 参照 //

    [SerializeField]
    private AttachHeaderObject header_object = null;
    [SerializeField]
    private UI.Text subject_text = null;			    // 件名テキスト
    [SerializeField]
    private UI.Text main_text = null;				    // 本文テキスト
    /// <summary>
    /// Shown only in compose modes, where it counts down from 200 characters of body; the view
    /// modes hide it.
    /// </summary>
    [SerializeField]
    private UI.Text remain_main_text = null;		    // メール入力残り文字テキスト
    /// <summary>
    /// The two input fields are active only while composing. When editing begins they ask for the
    /// stored subject or body, and they report every change back through the handlers registered in
    /// Awake.
    /// </summary>
    [SerializeField]
    private TextInputFieldWithCommonButton subject_input_field = null;   // 件名テキスト入力フィールド
    [SerializeField]
    private TextInputFieldWithCommonButton main_input_field = null;		 // 本文テキスト入力フィールド
    [SerializeField]
    private MailWindowButtons buttons = null;		                     // ボタン関連
    /// <summary>
    /// Its visibility backs both isShow and IsEnableControll.
    /// </summary>
    [SerializeField]
    private PopUpWindow popup_window = null;	// ウィンドウ
    [SerializeField]
    private UIBackFadeFilter back_fade = null;  // フェードイン

    // リソース

    /// <summary> メール受信用データ </summary>
    private GameParameter.MailElement inbox_mail_element = null;

    // 変数 //

    public bool isShow { get { return popup_window.isShow; } }

    /// <summary>
    /// The stored subject and body never hold placeholder text. When a field is empty these are
    /// string.Empty while the label shows the default prompt, and these values, not the labels, are
    /// what gets sent.
    /// </summary>
    private string subject_message = null;              // 件名メッセージ
    private string main_message = null;                 // 本文メッセージ
    /// <summary>
    /// In inbox mode this is the received mail's own ID, which later serves both as the reply
    /// target and as the ID passed to the friend-request answer. A reply keeps it, while viewing a
    /// sent mail or composing a new one resets it to 0.
    /// </summary>
    private int reply_mail_id = 0;                      // 返答先のメールID(新規の場合は0)
    /// <summary>
    /// Sender of a received mail, destination of a sent or new mail; a reply carries the sender
    /// over as its destination.
    /// </summary>
    private int address_id = 0;                         // アドレスのキャラクターID
    private string address_name = null;                 // アドレスのキャラクター名
    /// <summary>
    /// Zero for new mails and replies. For received mails it selects what the Yes and No buttons do
    /// in select_yes and select_no.
    /// </summary>
    private MailType current_mail_type = 0;	            // メールの種類
    /// <summary>
    /// Only passed on to the button layout for received mails; compose modes reset it to false.
    /// </summary>
    private bool is_checked = false;                    // 既読判定

    /// <summary>
    /// Set only by ShowMailInbox and carried into a reply, so outbox and new-mail views never
    /// report status changes.
    /// </summary>
    private ChangeMailStatusCallback change_mail_status_callback = null;

    /// <summary>
    /// Run at most once: set_state(State.Finish) and HideImmediate both clear it after calling it.
    /// </summary>
    private Action finish_callback = null;              // 終了時のコールバック

    /// <summary>
    /// True while a server request is outstanding. It makes IsEnableControll false, so focus input
    /// is ignored until the response handler clears it.
    /// </summary>
    private bool is_connecting = false;

    // メソッド //

    /// <summary> 初期化処理 </summary>
    private void Awake()
    {
        // ボタンイベントを登録
        buttons.RegisterButtonEvent(on_select_button_event);

        // テキスト入力イベントを登録
        subject_input_field.RegisterInputEvent(on_begin_subject_input_event, on_change_subject_message);
        // Registered once here. Each begin handler supplies the stored text the field starts from,
        // and each change handler limits, stores and displays the new text.
        main_input_field.RegisterInputEvent(on_begin_main_input_event, on_change_main_message);
    }

    /// <summary>
    /// 状態変更
    /// </summary>
    /// <param name="_state"></param>
    private void set_state(State _state)
    {
        // MessageWindow and Connection fall to the default branch, so opening a dialog or starting
        // a request disables the window's buttons until something sets Select again.
        switch (_state)
        {
            case State.Select:
                buttons.RefreshState(true);
                break;
            // Finish is not kept as a state: it fires the finish callback, then recurses into
            // None, which disables the buttons.
            case State.Finish:
                // ウィンドウ終了時コールバック
                if (finish_callback != null)
                {
                    finish_callback();
                    // Clearing the field means a second Finish, or a later HideImmediate, will not
                    // call the owner again.
                    finish_callback = null;
                }
                set_state(State.None);
                break;

            default:
            case State.None:
                buttons.RefreshState(false);
                break;
        }
    }

    /// <summary> ぱぱっと閉じる </summary>
    public void HideImmediate()
    {
        // Unlike close(), this skips the hide animation and fade, runs the finish callback itself
        // and resets to None, so the owner is notified even when the window is torn down without a
        // button press.
        popup_window.HideImmediately();
        back_fade.SetVisibleImmediate(false);

        // 終了処理
        if (finish_callback != null)
        {
            finish_callback();
            finish_callback = null;
        }

        // The input fields are switched off so a hidden window stops taking text.
        main_input_field.SetActive(false);
        subject_input_field.SetActive(false);

        set_state(State.None);

        // ウインドウフォーカス解除
        WindowFocusManager.Instance.CloseWindow(this);
    }

    /// <summary> 閉じる </summary>
    private void close()
    {
        // close() only hides the window, fades the background and releases focus. It does not
        // change state, so callers that end the flow follow it with set_state(State.Finish).
        popup_window.Hide();

        back_fade.SetVisible(false);

        // ウインドウフォーカス解除
        WindowFocusManager.Instance.CloseWindow(this);
    }

    /// <summary> 表示 </summary>
    private void show_window()
    {
        // Shared by all show paths: besides opening the popup, it re-enables the buttons and
        // clears any leftover is_connecting before taking focus.
        popup_window.ShowWithSe(SoundManager.SE_SYS_WINDOW1);

        // 状態変更
        set_state(State.Select);

        is_connecting = false;

        // ウインドウフォーカス登録
        WindowFocusManager.Instance.OpenWindow(this);
    }

    /// <summary>
    /// メール受信用メール読み込み
    /// </summary>
    /// <param name="_parameter"></param>
    /// <param name="_finish_callback"></param>
    public void ShowMailInbox(GameParameter.MailElement _parameter, bool _is_checked, ChangeMailStatusCallback _change_mail_status_callback, Action _finish_callback)
    {
        // A null mail is ignored entirely: no fields change and the window stays closed.
        if (_parameter == null) { return; }

        inbox_mail_element = _parameter;

        subject_message = _parameter.Subject;			    // メールの件名を設定
        main_message = _parameter.Content;				    // メールの本文を設定
        // Keeping the mail's ID here is what makes a later Reply answer this mail, and it is the
        // ID the friend-request answer sends to the server.
        reply_mail_id = _parameter.MailId;				    // 返信IDにメールIDを設定
        address_id = _parameter.SenderId;					// メールアドレスを設定
        address_name = _parameter.SenderName;			    // 送信者を設定
        current_mail_type = _parameter.Type;				// メールの種類を設定
        is_checked = _is_checked;							// 既読判定を説定

        change_mail_status_callback = _change_mail_status_callback;

        finish_callback = _finish_callback;

        // 表示情報

        header_object.SetTitleLabel(TextDataManager.Instance.GetMenuTextData(MenuTextID.MailSender));

        // 受信日時
        string receive_date_str = new DateTime(_parameter.ReceiveTime).ToString("yyyy/MM/dd HH:mm");
        // ReceiveTime is read as DateTime ticks and shown to the minute; the lock icon follows the
        // mail's Protected flag.
        header_object.SetHeader(_parameter.SenderName, receive_date_str, _parameter.Protected);

        // 件名
        subject_text.text = _parameter.Subject;
        subject_text.color = SUBJECT_TEXT_COLOR;

        // 本文
        main_text.text = _parameter.Content;
        main_text.color = MAIN_TEXT_COLOR;

        // ボタン初期化
        buttons.ButtonSettingsForMailInbox(_parameter, _is_checked);

        // The subject and body labels were already set above. This sets them again from the stored
        // fields and also hides the input fields and the remaining-character counter.
        initialize_show_for_mail_box();

        show_window();

        // The background fade is turned on after the window is shown.
        back_fade.SetVisible(true);
    }

    /// <summary> メール送信用情報表示 </summary>
    public void ShowMailOutbox(GameParameter.OutboxMailElement _parameter, bool _is_checked, Action _finish_callback)
    {
        // With no received mail held, Reply and lock presses just close the window and no status
        // callback is made.
        inbox_mail_element = null;

        subject_message = _parameter.Subject;			    // メールの件名を設定
        main_message = _parameter.Content;				    // メールの本文を設定
        // Sent mails cannot be answered from here, so the reply target is cleared.
        reply_mail_id = 0;				                    // 返信IDにメールIDを設定
        address_id = _parameter.DestinationId;              // 宛先ID
        address_name = _parameter.DestinationName;          // 宛先名
        current_mail_type = _parameter.Type;				// メールの種類を設定
        is_checked = _is_checked;							// 既読判定を説定

        // Outbox views report no status changes, so any earlier callback is dropped.
        change_mail_status_callback = null;

        finish_callback = _finish_callback;

        header_object.SetTitleLabel(TextDataManager.Instance.GetMenuTextData(MenuTextID.MailDestination));

        // 送信日時
        string receive_date_str = new DateTime(_parameter.SendTime).ToString("yyyy/MM/dd HH:mm");
        // SendTime is read as DateTime ticks and shown in the same format as the inbox date.
        header_object.SetHeader(address_name, receive_date_str, _parameter.Protected);

        // ボタン初期化
        buttons.ButtonSettingsForMailOutbox();

        initialize_show_for_mail_box();

        show_window();

        back_fade.SetVisible(true);
    }

    /// <summary>
    /// 受信用/送信用の共通の初期化表示
    /// </summary>
    private void initialize_show_for_mail_box()
    {
        // 件名
        subject_text.text = subject_message;
        subject_text.color = SUBJECT_TEXT_COLOR;

        // 本文
        main_text.text = main_message;
        main_text.color = MAIN_TEXT_COLOR;

        main_input_field.SetActive(false);
        subject_input_field.SetActive(false);

        // The counter only matters while composing, so the viewing modes hide it.
        remain_main_text.gameObject.SetActive(false);
    }

    /// <summary>
    /// メール新規作成情報表示
    /// </summary>
    /// <param name="_address_id"></param>
    /// <param name="_address_name"></param>
    /// <param name="_finish_callback"></param>
    public void ShowSendMail(int _address_id, string _address_name, Action _finish_callback)
    {
        // 表示
        show_window();
        // Unlike the view modes, the window is opened before the fields are set.
        // initialize_show_send then fills the header, placeholders and input fields.
        back_fade.SetVisible(true);

        // No received mail and a reply ID of 0 mark this as a fresh mail, so sending it will not
        // mark anything as replied.
        inbox_mail_element = null;

        reply_mail_id = 0;						        // 返信IDをリセット
        address_id = _address_id;                       // メールアドレスを設定
        address_name = _address_name;			        // 送信先を設定
        current_mail_type = 0;							// メールの種類を設定

        change_mail_status_callback = null;

        finish_callback = _finish_callback;

        // An empty title makes initialize_show_send show the default subject prompt and store an
        // empty subject.
        initialize_show_send(_address_name, string.Empty);
    }

    /// <summary>
    /// メール返信情報表示
    /// </summary>
    private void show_reply(int _address_id, string _address_name, string _title, int _reply_mail_id, ChangeMailStatusCallback _change_mail_status_callback, Action _finish_callback)
    {
        // 表示
        show_window();
        back_fade.SetVisible(true);

        // inbox_mail_element is not touched here, so it still holds the mail being answered.
        // show_comp_send_mail_window relies on it and on this ID to mark that mail as replied.
        reply_mail_id = _reply_mail_id;						    // 返信IDを設定
        address_id = _address_id;                           // メールアドレスを設定
        address_name = _address_name;			            // 送信先を設定
        current_mail_type = 0;							    // メールの種類を設定

        change_mail_status_callback = _change_mail_status_callback;

        finish_callback = _finish_callback;

        // タイトルに「Re:」追加
        if (_reply_mail_id > 0)
        {
            // For example, with a reply ID of 42 and a title of Hello, the subject becomes the
            // SubjectReply text followed by Hello.
            _title = TextDataManager.Instance.GetMenuTextData(MenuTextID.SubjectReply) + _title;
        }

        initialize_show_send(_address_name, _title);
    }

    /// <summary>
    /// メール返信と新規初期化表示
    /// </summary>
    private void initialize_show_send(string _address_name, string _title)
    {
        // Compose modes always start as not checked. The header shows only the address, with no
        // date and no lock icon.
        is_checked = false;

        header_object.SetTitleLabel(TextDataManager.Instance.GetMenuTextData(MenuTextID.MailDestination));

        // アドレスを設定
        header_object.SetHeader(_address_name, string.Empty, false);

        // 件名を戻す
        if (string.IsNullOrEmpty(_title))
        {
            // Empty title: the label shows the default prompt in NO_TEXT_COLOR while
            // subject_message stays empty, so the prompt is never sent.
            subject_text.color = NO_TEXT_COLOR;
            _title = TextDataManager.Instance.GetMenuTextData(MenuTextID.MailDefaultSubjectMessage);
            subject_message = string.Empty;
        }
        else
        {
            subject_text.color = SUBJECT_TEXT_COLOR;
            subject_message = _title;
        }
        subject_text.text = _title;

        // 本文を戻す
        main_text.color = NO_TEXT_COLOR;
        // The body always starts empty, even for a reply, so the counter begins at 200.
        main_text.text = TextDataManager.Instance.GetMenuTextData(MenuTextID.MailDefaultMainMessage);
        main_message = string.Empty;

        // ボタン初期化
        buttons.ButtonSettingsForSend();

        // Activating the input fields allows editing. Their begin handlers will read
        // subject_message and main_message as set above.
        main_input_field.SetActive(true);
        subject_input_field.SetActive(true);

        remain_main_text.gameObject.SetActive(true);
        set_remain_main_text();
    }

    /// <summary> 残り文字数表示 </summary>
    private void set_remain_main_text()
    {
        // A 150-character body gives 50. A 200-character body gives 0, the lowest value, because
        // longer input is trimmed before it is stored.
        int remain = 200 - main_message.Length;

        string str = TextDataManager.Instance.GetMenuTextData(MenuTextID.RemainTextLength);

        // The RemainTextLength text is a format string whose first placeholder receives the count.
        remain_main_text.text = string.Format(str, remain);
    }

    /// <summary> メール状態を変更の処理を行う</summary>
    private void exec_change_mail_status_callback()
    {
        // Reports the held mail's current ID, status and lock with the deleted flag false. Both a
        // callback and a received mail are required, so compose-only and outbox views report
        // nothing.
        if (change_mail_status_callback != null && inbox_mail_element != null)
        {
            change_mail_status_callback(inbox_mail_element.MailId, inbox_mail_element.Status, inbox_mail_element.Protected, false);
        }
    }

    /// <summary> サーバ側から削除されていたら真っ先に通知する </summary>
    private void on_delete_mail_server_callback()
    {
        if (change_mail_status_callback != null && inbox_mail_element != null)
        {
            // Same report as exec_change_mail_status_callback, but with the deleted flag true,
            // telling the owner the server has removed this mail.
            change_mail_status_callback(inbox_mail_element.MailId, inbox_mail_element.Status, inbox_mail_element.Protected, true);
        }
    }

    // イベント //

    /// <summary>
    /// ボタンが押された時
    /// </summary>
    private void on_select_button_event(MailWindowButtons.ButtonType _button_type)
    {
        // Most branches play the enter sound after acting. Lock and Unlock play the key sound
        // first, and Close plays it between hiding the window and finishing, so the finish
        // callback runs last.
        switch (_button_type)
        {
            case MailWindowButtons.ButtonType.Reply:
                // 返信
                select_reply_mail();

                // ③効果音（決定）
                play_se_enter();
                break;

            case MailWindowButtons.ButtonType.Lock:
                // ④効果音（カギ開閉）
                play_se_lock();
                // 保護
                change_lock(true);
                break;

            case MailWindowButtons.ButtonType.Unlock:
                // ④効果音（カギ開閉）
                play_se_lock();
                // 保護解除
                change_lock(false);
                break;

            case MailWindowButtons.ButtonType.Send:
                // メール送信
                show_send_confirm_window();

                // ③効果音（決定）
                play_se_enter();
                break;

            case MailWindowButtons.ButtonType.Destroy:
                // 新規作成の場合廃棄
                show_send_mail_destroy_window();

                play_se_enter();
                break;

            case MailWindowButtons.ButtonType.Close:
                // Close hides the window and then finishes, which runs the owner's finish
                // callback.
                close();
                play_se_enter();
                set_state(State.Finish);
                break;

            case MailWindowButtons.ButtonType.GetItem:
                // アイテム受け取り
                select_get_item();

                // ③効果音（決定）
                play_se_enter();
                break;

            case MailWindowButtons.ButtonType.No:
                // インポアできな選択
                select_no();

                // ③効果音（決定）
                play_se_enter();

                break;

            case MailWindowButtons.ButtonType.Yes:
                // インポアできな選択
                select_yes();

                // ③効果音（決定）
                play_se_enter();

                break;

            // Any other button type closes the window and finishes without a sound.
            default:
                close();
                set_state(State.Finish);
                break;
        }
    }

    /// <summary>
    /// メッセージウインドウで押された時
    /// </summary>
    private void on_select_cancel()
    {
        // 状態変更
        set_state(State.Select);

        // Used as the No or Close choice of the confirmation boxes: it re-enables the buttons by
        // returning to Select.
        play_se_cancel();
    }

    /// <summary> 件名テキスト入力開始時 </summary>
    private string on_begin_subject_input_event()
    {
        // Returns the stored subject rather than the label text, so an empty subject starts the
        // field empty instead of with the placeholder.
        return subject_message;
    }

    /// <summary> 本文テキスト入力開始時 </summary>
    private string on_begin_main_input_event()
    {
        // The field starts from the stored body, which is empty while the placeholder is shown.
        return main_message;
    }

    /// <summary> 件名テキスト変更時 </summary>
    private void on_change_subject_message(string _message)
    {
        // Empty input restores the placeholder prompt in NO_TEXT_COLOR and stores an empty
        // subject.
        if (string.IsNullOrEmpty(_message))
        {
            subject_text.color = NO_TEXT_COLOR;
            _message = TextDataManager.Instance.GetMenuTextData(MenuTextID.MailDefaultSubjectMessage);
            subject_message = string.Empty;
        }
        else
        {
            int length = _message.Length;

            // 文字数制限でストップ
            if (length > 32)
            {
                // Input longer than 32 characters is cut to its first 31. For example, a
                // 40-character subject is stored and shown as 31 characters, while a subject of
                // exactly 32 is kept.
                _message = _message.Remove(31);
            }

            subject_text.color = SUBJECT_TEXT_COLOR;
            subject_message = _message;
        }

        // The label gets either the limited text or the placeholder, but only the former is kept
        // in subject_message.
        subject_text.text = _message;
    }

    /// <summary>
    /// Works like on_change_subject_message for the body, with a 200-character limit and a counter
    /// refresh after each change.
    /// </summary>
    private void on_change_main_message(string _message)
    {
        if (string.IsNullOrEmpty(_message))
        {
            main_text.color = NO_TEXT_COLOR;
            _message = TextDataManager.Instance.GetMenuTextData(MenuTextID.MailDefaultMainMessage);
            main_message = string.Empty;
        }
        else
        {
            int length = _message.Length;

            // 文字数制限でストップ
            if (length > 200)
            {
                // A 250-character body is cut to its first 199 characters, leaving a counter of 1;
                // a body of exactly 200 is kept and shows 0.
                _message = _message.Remove(199);
            }

            main_text.color = MAIN_TEXT_COLOR;
            main_message = _message;
        }

        main_text.text = _message;
        // The refresh reads the stored body, so the placeholder case shows 200 remaining.
        set_remain_main_text();
    }

    /// <summary> 返信メール </summary>
    private void select_reply_mail()
    {
        // Only a received mail can be answered. The window is closed and reopened in compose mode,
        // addressed to the sender, with the subject, this mail's ID and both callbacks carried
        // over.
        if (inbox_mail_element != null)
        {
            close();
            // Passing finish_callback on keeps the owner's callback alive, since close() itself
            // neither runs nor clears it.
            show_reply(address_id, address_name, subject_message, reply_mail_id, change_mail_status_callback, finish_callback);
        }
        else
        {
            close();
        }
    }

    /// <summary>
    /// 保護状態を変更
    /// </summary>
    /// <param name="_is_lock"></param>
    private void change_lock(bool _is_lock)
    {
        if (inbox_mail_element != null)
        {
            // The lock change is applied to the held mail object directly. The icon and buttons
            // are then redrawn from it, and the owner is told the new Protected value.
            inbox_mail_element.Protected = _is_lock;
            header_object.SetVisibleLockImage(_is_lock);
            buttons.ButtonSettingsForMailInbox(inbox_mail_element, is_checked);

            exec_change_mail_status_callback();
        }
        else
        {
            close();
        }
    }

    /// <summary> 送信確認ウィンドウ表示 </summary>
    private void show_send_confirm_window()
    {
        // Only the body is checked: an empty subject is sent as an empty string, but an empty body
        // opens a single-button notice that returns to Select.
        if (string.IsNullOrEmpty(main_message))
        {
            // メール本文なしの場合は
            ParamMessageBox param = new ParamMessageBox();
            string message = TextDataManager.Instance.GetMenuTextData(MenuTextID.SendMailNoContentMessage);
            param.SetParameters(MessageBoxType.Selections1, message, true, ParamMessageBox.AlphaStrength.MIDDLE, TextAnchor.MiddleCenter);
            param.AddButtonParamater(TextDataManager.Instance.GetChoiceText(ChoiceTextID.Close), true, on_select_cancel, true);

            // メッセージウィンドウ作成
            bool success = (MessageBoxManager.Instance.CreateMessageBox(param) != -1);

            // 状態変更
            if (success)
            {
                // When creation fails, CreateMessageBox returns -1 and the state stays Select with
                // the buttons still enabled.
                set_state(State.MessageWindow);
            }
        }
        else
        {
            ParamMessageBox param = new ParamMessageBox();
            string message = TextDataManager.Instance.GetMenuTextData(MenuTextID.MailSendMessage);
            param.SetParameters(MessageBoxType.Selections2, message, true, ParamMessageBox.AlphaStrength.MIDDLE, TextAnchor.MiddleCenter);
            param.AddButtonParamater(TextDataManager.Instance.GetChoiceText(ChoiceTextID.No), true, on_select_cancel, true);
            // Yes sends the mail through on_select_send_mail_request; No returns to Select.
            param.AddButtonParamater(TextDataManager.Instance.GetChoiceText(ChoiceTextID.Yes), true, on_select_send_mail_request, false);

            // メッセージウィンドウ作成
            bool success = (MessageBoxManager.Instance.CreateMessageBox(param) != -1);

            // 状態変更
            if (success)
            {
                set_state(State.MessageWindow);
            }
        }
    }

    /// <summary> 送信完了ウィンドウ表示 </summary>
    private void show_comp_send_mail_window(PostMailRes.ResultCode _result_code)
    {
        // ウィンドウを閉じる
        close();

        // メッセージボックスのパラメーター初期化
        ParamMessageBox param_message_box = new ParamMessageBox();

        // 結果によって異なる
        string message = string.Empty;

        // The window is closed before the result box appears. Each outcome then shows one Close
        // button that ends the flow with Finish.
        switch (_result_code)
        {
            // 成功
            case PostMailRes.ResultCode.Success:
                // On success the MailSendCompMesage format gets address_name in its first
                // placeholder, naming the recipient.
                message = string.Format(TextDataManager.Instance.GetMenuTextData(MenuTextID.MailSendCompMesage), address_name);

                // 返信済みである場合
                if (inbox_mail_element != null && reply_mail_id > 0)
                {
                    // Only a reply has both a held mail and a reply ID above 0, so only replies
                    // mark the answered mail as Replied and report it; new mails skip this.
                    inbox_mail_element.Status = MailStatus.Replied;
                    exec_change_mail_status_callback();
                }
                break;
            // 非属性語句あり
            case PostMailRes.ResultCode.ImproperWord:
                message = TextDataManager.Instance.GetMenuTextData(MenuTextID.ImproperWordMessage);
                break;

            // 不明なエラー
            default:
            // Any result code other than Success or ImproperWord is shown as an unknown error.
            case PostMailRes.ResultCode.UnkownError:
                message = TextDataManager.Instance.GetErrorText(ErrorTextID.Unknown);
                break;
        }

        // メッセージボックスのパラメーター設定
        param_message_box.SetParameters(MessageBoxType.Selections1, message, true, ParamMessageBox.AlphaStrength.MIDDLE, TextAnchor.MiddleCenter);
        // Closing this box ends the window with Finish, which runs the owner's finish callback.
        param_message_box.AddButtonParamater(TextDataManager.Instance.GetChoiceText(ChoiceTextID.Close), true, () => set_state(State.Finish), true);

        // 上書き
        param_message_box.SetOverwrite(ParamMessageBox.OverwriteMode.Enable);

        bool success = (MessageBoxManager.Instance.CreateMessageBox(param_message_box) != -1);
        // 状態変更
        if (success)
        {
            // MessageWindow keeps the buttons disabled while the result box is open.
            set_state(State.MessageWindow);
        }
    }

    /// <summary>
    /// 送信リクエスト
    /// </summary>
    private void on_select_send_mail_request()
    {
        // Set before the request so focus input is blocked from the start. If the request cannot
        // be made, it is cleared and the buttons return to Select.
        is_connecting = true;

        // 物理サーバへデータリクエスト
        bool success = SingletonDeletable<MailCommManager>.Instance.PostMailRequest(address_id, current_mail_type, subject_message, main_message, on_receive_send_mail_response, reply_mail_id);

        // 状態変更
        if (success)
        {
            // Connection disables the buttons until on_receive_send_mail_response moves the flow
            // on through the result box.
            set_state(State.Connection);
        }
        else
        {
            is_connecting = false;
            set_state(State.Select);
        }
    }

    /// <summary>
    /// 送信交信
    /// </summary>
    /// <param name="_res_packet"></param>
    private void on_receive_send_mail_response(MailRes _res_packet)
    {
        is_connecting = false;

        // A missing packet and a packet that cannot be parsed as PostMailRes both show the
        // unknown-error result.
        if (_res_packet == null)
        {
            // 交信失敗
            show_comp_send_mail_window(PostMailRes.ResultCode.UnkownError);
            return;
        }

        PostMailRes response = _res_packet.CreateMailPacket<PostMailRes>();
        if (response == null)
        {
            // 読み込み失敗
            show_comp_send_mail_window(PostMailRes.ResultCode.UnkownError);
            return;
        }

        // Otherwise the server's result code decides the message shown.
        show_comp_send_mail_window(response.Result);
    }

    /// <summary> 送信メール廃棄ウィンドウ表示 </summary>
    private void show_send_mail_destroy_window()
    {
        // Discarding a draft asks first: Yes goes to on_finish_destroy_mail and No returns to
        // Select.
        ParamMessageBox param = new ParamMessageBox();
        string message = TextDataManager.Instance.GetMenuTextData(MenuTextID.CreateMailDestroyMessage);
        param.SetParameters(MessageBoxType.Selections2, message, true, ParamMessageBox.AlphaStrength.MIDDLE, TextAnchor.MiddleCenter);
        param.AddButtonParamater(TextDataManager.Instance.GetChoiceText(ChoiceTextID.No), true, on_select_cancel, true);
        param.AddButtonParamater(TextDataManager.Instance.GetChoiceText(ChoiceTextID.Yes),true, on_finish_destroy_mail, false);

        // メッセージウィンドウ作成
        bool success = (MessageBoxManager.Instance.CreateMessageBox(param) != -1);

        // 状態変更
        if (success)
        {
            set_state(State.MessageWindow);
        }
    }

    /// <summary> 廃棄 </summary>
    private void on_finish_destroy_mail()
    {
        play_se_enter();

        // Nothing is sent or stored; the window just closes and finishes.
        close();
        set_state(State.Finish);
    }

    /// <summary> 受け取るアイテム確認メッセージボックス表示 </summary>
    private void select_get_item()
    {
        // Yes leads to the credit check in on_select_yes_get_item before any request is made.
        ParamMessageBox param = new ParamMessageBox();
        string message = TextDataManager.Instance.GetMenuTextData(MenuTextID.MailGetItemMessage);
        param.SetParameters(MessageBoxType.Selections2, message, true, ParamMessageBox.AlphaStrength.MIDDLE, TextAnchor.MiddleCenter);
        param.AddButtonParamater(TextDataManager.Instance.GetChoiceText(ChoiceTextID.No), true, on_select_cancel, true);
        param.AddButtonParamater(TextDataManager.Instance.GetChoiceText(ChoiceTextID.Yes), true, on_select_yes_get_item, false);

        bool success = (MessageBoxManager.Instance.CreateMessageBox(param) != -1);
        if (success)
        {
            set_state(State.MessageWindow);
        }
    }

    /// <summary> フェンリルクレジットがカンスト間近の場合の確認メッセージボックス表示 </summary>
    private void on_select_yes_get_item()
    {
        // カンスト確認
        if (inbox_mail_element != null)
        {
            // Adds the mail's credit to the player's current total to see whether receiving it
            // would pass 999999999. For example, 999999000 held plus 1000 in the mail gives
            // 1000000000, which opens the overflow confirmation.
            long credit_total = CreditManager.Instance.taldavexCredit;
            try
            {
                credit_total = credit_total + inbox_mail_element.TaldavexCredit;
            }
            catch
            {
                // ここに入る場合付与限界数付近である(まずない)
                credit_total = 1000000000L;
            }

            // If the addition throws, the total is set to 1000000000, just over the limit, so the
            // confirmation is shown in that case too.
            if (credit_total > 999999999L)
            {
                play_se_enter();
                // アイテムホッ取でカンストする
                show_fenfir_credit_overflow();
                // Returning here leaves the request to the Yes choice of the overflow box.
                return;
            }
        }

        // フェンリルクレジットをオーバーすることがない
        on_get_item_request();
    }

    /// <summary> カンスト確認用メッセージボックス表示 </summary>
    private void show_fenfir_credit_overflow()
    {
        // Opened from the get-item box's Yes choice, with overwrite enabled. Yes sends the request
        // despite the cap and No returns to Select. The state stays MessageWindow as set by
        // select_get_item.
        ParamMessageBox param = new ParamMessageBox();

        string message = TextDataManager.Instance.GetMenuTextData(MenuTextID.GetItemOverflowFCMessage);
        param.SetParameters(MessageBoxType.Selections2, message, true, ParamMessageBox.AlphaStrength.MIDDLE, TextAnchor.MiddleCenter);
        param.AddButtonParamater(TextDataManager.Instance.GetChoiceText(ChoiceTextID.No), true, on_select_cancel, true);
        param.AddButtonParamater(TextDataManager.Instance.GetChoiceText(ChoiceTextID.Yes), true, on_get_item_request, false);

        // 上書き
        param.SetOverwrite(ParamMessageBox.OverwriteMode.Enable);

        MessageBoxManager.Instance.CreateMessageBox(param);
    }

    /// <summary> 物理サーバにリクエスト送信 </summary>
    private void on_get_item_request()
    {
        // ③効果音（決定）
        play_se_enter();

        // Without a held received mail there is nothing to claim, so only the sound plays.
        if (inbox_mail_element == null)
        {
            return;
        }

        // 交信中
        is_connecting = true;

        // 物理サーバへデータリクエスト
        bool success = SingletonDeletable<MailCommManager>.Instance.GetMailGoodsRequest(new int[] { inbox_mail_element.MailId }, on_receive_get_item_response);
        // The request carries a one-element array with this mail's ID. On success the buttons stay
        // disabled in Connection until the response arrives.
        if (success)
        {
            set_state(State.Connection);
        }
        else
        {
            is_connecting = false;
        }
    }

    /// <summary> アイテム受け取りリクエスト交信レスポンス </summary>
    private void on_receive_get_item_response(MailRes _res_packet)
    {
        is_connecting = false;

        // A missing or unreadable response returns to Select without any message.
        if (_res_packet == null)
        {
            set_state(State.Select);
            return;
        }

        GetMailGoodsRes response = _res_packet.CreateMailPacket<GetMailGoodsRes>();
        if (response == null)
        {
            set_state(State.Select);
            return;
        }

        // 獲得情報の確認用
        if (response.Result == GetMailGoodsRes.ResultCode.Success && inbox_mail_element != null)
        {
            // On success the mail is marked as claimed, the buttons are rebuilt from it and the
            // owner is notified. The result box is shown for every parsed result.
            inbox_mail_element.ItemPopped = true;
            buttons.ButtonSettingsForMailInbox(inbox_mail_element, is_checked);
            exec_change_mail_status_callback();
        }

        // メッセージボックス作成
        bool success_visible = CommunityMessageBox.ShowMailItemGetFinish(response, false, on_select_finish_get_item);

        // ウィンドウ状態変更
        if (success_visible)
        {
            // If the result box could not be shown, the window returns to Select instead.
            set_state(State.MessageWindow);
        }
        // 通信完了
        else
        {
            set_state(State.Select);
        }
    }

    /// <summary> アイテム受け取り完了 </summary>
    private void on_select_finish_get_item(bool _is_continue)
    {
        play_se_enter();

        // A false argument closes and finishes the window; true leaves it open.
        if (!_is_continue)
        {
            // 終了する
            close();
            set_state(State.Finish);
        }
    }

    /// <summary>
    /// yesを選んだ
    /// </summary>
    private void select_yes()
    {
        // The mail type set at load time decides what Yes means. Friend requests are allowed,
        // party requests and invitations are answered through PartyManager, and any other type
        // just closes the window.
        switch (current_mail_type)
        {
            // 友だち申請
            case MailType.RequestFriend:
                on_response_friend_request(FriendRequestResponseType.Allow);
                break;

            case MailType.RequestParty:
                is_connecting = true;
                // Accepting an invitation request passes the deletion callback, so the list can
                // drop the mail once the server removes it, and the result callback, which ends
                // the connection and closes the window.
                PartyManager.Instance.GuestInvitePartyMailAnswerRequest(inbox_mail_element.SenderId, inbox_mail_element.MailId, on_delete_mail_server_callback, on_result_guest_invite_party_mail_answer_invite);
                break;

            case MailType.InviteParty:
                is_connecting = true;
                // Same callbacks as the request case: a server-side deletion is reported to the
                // owner, and the result callback clears is_connecting, closes and finishes.
                PartyManager.Instance.GuestInvitePartyMailAnswerInvite(inbox_mail_element.SenderId, inbox_mail_element.MailId, on_delete_mail_server_callback, on_result_guest_invite_party_mail_answer_invite);
                break;

            default:
                close();
                set_state(State.Finish);
                break;
        }
    }

    /// <summary>
    /// No が押された
    /// </summary>
    private void select_no()
    {
        // No denies friend requests and party invitations; other types, including RequestParty,
        // close the window.
        switch (current_mail_type)
        {
            // 友だち申請
            case MailType.RequestFriend:
                on_response_friend_request(FriendRequestResponseType.Deny);
                break;

            // パーティ招待
            case MailType.InviteParty:
                is_connecting = true;
                // The deny answer goes straight to PartyCommManager, and its response is handled
                // in on_response_party_answer_invite_deny.
                SingletonDeletable<PartyCommManager>.Instance.AnswerInviteParty(
                    inbox_mail_element.SenderId,
                    inbox_mail_element.MailId,
                    PartyRequestResponseType.Deny,
                    on_response_party_answer_invite_deny);
                break;

            default:
                close();
                set_state(State.Finish);
                break;
        }
    }

    // 友だち申請用 //

    /// <summary> 相手からの友だち申請に対する応答 </summary>
    private void on_response_friend_request(FriendRequestResponseType _type)
    {
        is_connecting = true;

        // reply_mail_id, set from the received mail's ID in ShowMailInbox, identifies the request
        // being answered.
        SingletonDeletable<FriendCommManager>.Instance.ResponseFriendRequest(reply_mail_id, _type, on_receive_response_friend_request);
    }

    /// <summary> 相手から申請の結果 </summary>
    private void on_receive_response_friend_request(CommunityRes _res_packet)
    {
        is_connecting = false;

        play_se_enter();

        // The window is closed before the result is checked, and every outcome ends with Finish.
        close();

        if (_res_packet == null)
        {
            // A missing or unparsable response finishes at once, without a message box.
            set_state(State.Finish);
            return;
        }

        ResponseFriendRes response = _res_packet.CreateCommunityPacket<ResponseFriendRes>();
        if (response == null)
        {
            set_state(State.Finish);
            return;
        }

        // 承認 or 友だち上限到達 or 既に友人だった場合は削除対象
        if (response.Result == GameParameter.ResponseFriendResultCode.Success ||
            response.Result == GameParameter.ResponseFriendResultCode.FullFriend ||
            response.Result == GameParameter.ResponseFriendResultCode.AlreadlyFriend)
        {
            // Success, a full friend list and an existing friendship all report the mail to the
            // owner as deleted on the server.
            if (inbox_mail_element != null)
            {
                // メール削除
                on_delete_mail_server_callback();
            }
        }

        // ウィンドウを消したらこの状態に
        CommunityMessageBox.ShowReceiveResponseFriendRequest(address_name, response.Result, response.Response, () =>
        {
            // Closing the result box plays the enter sound and finishes, running the owner's
            // finish callback.
            play_se_enter();
            set_state(State.Finish);
        });
    }

    // パーティ招待用 //

    private void on_response_party_answer_request(PartyRes _res_packet)
    {
        // A missing or unparsable response only clears is_connecting and returns, leaving the
        // window state as it was.
        is_connecting = false;

        if (_res_packet == null)
        {
            return;
        }

        PartyRequestAnswerRes response = _res_packet.CreatePartyPacket<PartyRequestAnswerRes>();
        if (response == null)
        {
            return;
        }

        // メッセージ表示
        PartyMessageBox.ShowReceiveCommon(response.Result, on_finish_party_answer_request, TextDataManager.Instance.GetPartyMenuTextData(PartyMenuID.MessageBoxRequestAnswerSuccess));
    }

    /// <summary> 参加申請完了 </summary>
    private void on_finish_party_answer_request()
    {
        // Runs once the party message box is closed, and ends the window.
        close();

        set_state(State.Finish);
    }

    /// <summary>ゲスト誘いのパーティへの回答終了</summary>
    /// <param name="_result"></param>
    private void on_result_guest_invite_party_mail_answer_invite(PartyManager.GuestInviteResult _result)
    {
        // The result value is not inspected: every outcome clears is_connecting, closes and
        // finishes.
        is_connecting = false;

        close();

        set_state(State.Finish);
    }

    /// <summary> パーティ招待拒否応答 </summary>
    private void on_response_party_answer_invite_deny(PartyRes _res_packet)
    {
        is_connecting = false;

        // A missing or unparsable response skips the message and finishes at once.
        if (_res_packet == null)
        {
            on_finish_party_answer_invite();
            return;
        }

        PartyInviteAnswerRes response = _res_packet.CreatePartyPacket<PartyInviteAnswerRes>();
        if (response == null)
        {
            on_finish_party_answer_invite();
            return;
        }

        // 成功した or 拒否したときはメールを削除する
        if (response.Result == GameParameter.RequestPartyResultCode.Success ||
            response.Result == GameParameter.RequestPartyResultCode.ALREADY_DENY)
        {
            // Success and an already-denied invitation both report the mail to the owner as
            // deleted on the server.
            if (inbox_mail_element != null)
            {
                on_delete_mail_server_callback();
            }
        }

        // メッセージ表示
        PartyMessageBox.ShowReceiveCommon(response.Result, on_finish_party_answer_invite, TextDataManager.Instance.GetPartyMenuTextData(PartyMenuID.MessageBoxDenySuccess));
    }

    /// <summary> 招待拒否完了 </summary>
    private void on_finish_party_answer_invite()
    {
        close();

        set_state(State.Finish);
    }

    /// <summary> ③効果音（決定） </summary>
    private void play_se_enter()
    {
        SoundManager.Instance.PlayOneShotSE(SoundManager.SE_SYS_ENTER1);
    }

    /// <summary> ⑦効果音（キャンセル） </summary>
    private void play_se_cancel()
    {
        SoundManager.Instance.PlayOneShotSE(SoundManager.SE_SYS_CANCEL1);
    }

    /// <summary> ④効果音（カギ開閉） </summary>
    private void play_se_lock()
    {
        SoundManager.Instance.PlayOneShotSE(SoundManager.SE_SYS_RUNE_KEY);
    }

    /// <summary>
    /// ウインドウフォーカス用、優先度
    /// </summary>
    public WindowPriority Priority { get { return WindowPriority.MailWindow; } }

    /// <summary>
    /// ウインドウフォーカス用、操作可能判定
    /// </summary>
    public bool IsEnableControll { get { return popup_window.isShow && !is_connecting; } }

    /// <summary>
    /// ウインドウフォーカス用、エスケープ時
    /// </summary>
    public void OnEscape()
    {
        // Escape handling is handed to the button set.
        buttons.OnEscapeEvent();
    }

    /// <summary> ヘッダー用 </summary>
    [System.Serializable]
    private class AttachHeaderObject
    {
        /// <summary>
        /// Caption above the name, set to the sender or destination caption depending on the mode.
        /// </summary>
        [SerializeField]
        private UI.Text title_label_text = null;

        [SerializeField]
        private UI.Text title_text = null;

        /// <summary>
        /// Empty while composing; otherwise the send or receive time.
        /// </summary>
        [SerializeField]
        private UI.Text date_text = null;

        [SerializeField]
        private UI.Image lock_image = null;

        /// <summary> タイトルラベル設定 </summary>
        public void SetTitleLabel(string _text)
        {
            this.title_label_text.text = _text;
        }

        /// <summary> ヘッダーの表示を変更 </summary>
        /// <param name="_title"></param>
        /// <param name="_date"></param>
        /// <param name="_is_locked"></param>
        public void SetHeader(string _title, string _date, bool _is_locked)
        {
            this.title_text.text = _title;
            this.date_text.text = _date;
            // The lock icon is shown by activating its game object: here from the mail's Protected
            // flag, and in SetVisibleLockImage after a lock change.
            this.lock_image.gameObject.SetActive(_is_locked);
        }

        /// <summary> ロック画像の表示設定 </summary>
        /// <param name="_is_visible"></param>
        public void SetVisibleLockImage(bool _is_visible)
        {
            this.lock_image.gameObject.SetActive(_is_visible);
        }
    }
    /// <summary> メール状態を変更のコールバック </summary>
    public delegate void ChangeMailStatusCallback(int _mail_id, MailStatus _status, bool _is_locked, bool _is_deleted_server);
}
