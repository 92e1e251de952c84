/*
 * Runs the option menu's control panel: it finds the panel under a fixed UI path, fills its
 * caption and two button labels from TextDataManager, and passes button presses on to two
 * callbacks supplied by the owner. The default button first opens a No/Yes message box, and only
 * the Yes choice reaches the owner's default callback. The OK button calls the owner at once and
 * then locks itself again, so each OK press needs a new ReleaseButtonOk before the next one. When
 * the panel is found, construction ends with OK locked, and IsLockButtonOk tracks the lock.
 * SetText changes the caption to match the chosen option type.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// オプションメニューのコントロールパネル
/// </summary>
public class OptionControlPanel {

    // ルートとなるパス
    private const string PATH_OPTION_CONTROL_PANEL = "SubMenu/OptionMenu/OptionControlPanel";

    // 【デフォルトに戻す】のボタン
    private const string NAME_BUTTON_DEFAULT = "OptionControlPanelButtonDefault";

    // 【ＯＫ】のボタン
    private const string NAME_BUTTON_OK = "OptionControlPanelButtonOk";

	// ボタンテキスト名
    private const string NAME_BUTTON_TEXT = "Text";

	// テキスト名
	private const string NAME_TEXT = "Text";



    /// <summary>
    /// Stays null when the path lookup fails; the constructor then returns before any child lookup,
    /// leaving the text and button fields unset.
    /// </summary>
    private GameObject option_control_panel = null;

    /// <summary>
    /// Caption shared by the constructor and SetText; the constructor's sound message matches what
    /// SetText shows for SOUND.
    /// </summary>
    private Text text;

    private CommonButton button_default = null;
    
    private CommonButton button_ok = null;

    /// <summary>
    /// Owner callback for the Yes choice of the reset dialog; it may be null and is checked before
    /// each call.
    /// </summary>
    private CallbackOptionControlPanelButtonDefault callback_button_default_out = null;

    /// <summary>
    /// Owner callback run on each accepted OK press; it may be null and is checked before the call.
    /// </summary>
    private CallbackOptionControlPanelButtonOk callback_button_ok_out = null;



    public OptionControlPanel( CallbackOptionControlPanelButtonDefault _callback_button_default_out, CallbackOptionControlPanelButtonOk _callback_button_ok_out ) {
        callback_button_default_out = _callback_button_default_out;
        callback_button_ok_out = _callback_button_ok_out;

        option_control_panel = UIManager.FindChildObject( PATH_OPTION_CONTROL_PANEL );
        if( option_control_panel == null )  {
            return;
        }

        GameObject go = null;

        // テキスト（赤文字になるテキスト）
        go = option_control_panel.transform.FindChild( NAME_TEXT ).gameObject;
        text = go.GetComponent<Text>();
        text.text = Singleton< TextDataManager >.Instance.GetMenuTextData( WordsAndText.MenuTextID.SoundMessage );


        // 【デフォルトに戻す】のボタン
        GameObject button_d = option_control_panel.transform.FindChild( NAME_BUTTON_DEFAULT ).gameObject;
        button_default = button_d.GetComponent<CommonButton>();
        button_default.SetResponse( callback_button_default );
        // The button's label lives in a child object named "Text", so set_button_text writes it
        // there.
        set_button_text( button_d, Singleton< TextDataManager >.Instance.GetChoiceText( WordsAndText.ChoiceTextID.Default ) );


        // 【ＯＫ】のボタン
        GameObject button_o = option_control_panel.transform.FindChild( NAME_BUTTON_OK ).gameObject;
        button_ok = button_o.GetComponent<CommonButton>();
        button_ok.SetResponse( callback_button_ok );
        // The OK button is labelled with the Adjust choice text.
        set_button_text( button_o, Singleton< TextDataManager >.Instance.GetChoiceText( WordsAndText.ChoiceTextID.Adjust ) );
        
		// Keeps OK unpressable until the owner calls ReleaseButtonOk.
		LockButtonOk();
    }
    
    // ロック状態のフラグ
    public bool IsLockButtonOk { get; private set; }


	// 計測ボタンを押せないようにする
    public void LockButtonOk() {
		// Locking uses SetDeactive, while unlocking re-registers the response; the flag is set in
		// both so callers never query the button itself.
		button_ok.SetDeactive();
		IsLockButtonOk = true;
    }
    
    
	// 計測ボタンを押せるようにする
	public void ReleaseButtonOk()
	{
		// Registering the response again is what makes the button pressable after SetDeactive.
		button_ok.SetResponse( callback_button_ok );
		IsLockButtonOk = false;
	}
    
    
    /// <summary>
    /// Looks up the child named by NAME_BUTTON_TEXT under the given button and writes the string
    /// into its Text component.
    /// </summary>
    private void set_button_text( GameObject _button, string _text_string ) {
        GameObject go = null;
        Text gui_text = null;

        // テキスト
        go = _button.transform.FindChild( NAME_BUTTON_TEXT ).gameObject;
        gui_text = go.GetComponent<Text>();
        gui_text.text = _text_string;
    }



    /// <summary>
    /// Does not reset anything itself; the reset only happens later in callback_dialog_default_ok
    /// if the player picks Yes.
    /// </summary>
    private void callback_button_default() {

        show_dialog_default();

        // 再タッチ対策
        button_default.SetResponse( callback_button_default );

		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE( SoundManager.SE_SYS_ENTER1 );
    }

    /// <summary>
    /// The owner hears about the press before the lock, so the owner may call ReleaseButtonOk
    /// inside the callback, but LockButtonOk runs afterwards and leaves the button locked.
    /// </summary>
    private void callback_button_ok() {
        if( callback_button_ok_out != null ) {
            callback_button_ok_out();
        }

        LockButtonOk();
    }


    // オプションタイプでパネルの説明文を出し分け
    public void SetText( OptionMenuType _option_type ) {
        // CAMERA_1 and CAMERA_2 share one message, and any other type clears the caption to an
        // empty string.
        switch( _option_type ) {
        case OptionMenuType.SOUND:
            text.text = Singleton< TextDataManager >.Instance.GetMenuTextData( WordsAndText.MenuTextID.SoundMessage );
            break;
        case OptionMenuType.CAMERA_1:
            text.text = Singleton< TextDataManager >.Instance.GetMenuTextData( WordsAndText.MenuTextID.CameraMessage );
            break;
        case OptionMenuType.CAMERA_2:
            text.text = Singleton< TextDataManager >.Instance.GetMenuTextData( WordsAndText.MenuTextID.CameraMessage );
            break;
		case OptionMenuType.VISIBLE_RESRICTION:
			text.text = Singleton< TextDataManager >.Instance.GetMenuTextData( WordsAndText.MenuTextID.VisibleResrictionCaption );
			break;
        default:
            text.text = string.Empty;
            break;
        }
    }



    //--------------------------------------------------------------------------
    // ダイアログ関連
    //--------------------------------------------------------------------------

    private void show_dialog_default() {

        // This local hides the text field, so building the dialog message leaves the panel caption
        // unchanged.
        string text = Singleton< TextDataManager >.Instance.GetMenuTextData( WordsAndText.MenuTextID.ConfirmOptionDefault );

        ParamMessageBox param = new ParamMessageBox();
        // Buttons are added in No, Yes order, which sets their order in the two-choice box below.
        param.AddButtonParamater( Singleton< TextDataManager >.Instance.GetChoiceText(WordsAndText.ChoiceTextID.No), true, callback_dialog_default_cancel, true );
        param.AddButtonParamater( Singleton< TextDataManager >.Instance.GetChoiceText(WordsAndText.ChoiceTextID.Yes), true, callback_dialog_default_ok, false );
        // Selections2 matches the two buttons added above.
        param.SetParameters( MessageBoxType.Selections2, text, true, ParamMessageBox.AlphaStrength.CLEAR, TextAnchor.MiddleCenter );

        SingletonMonoBehaviour< MessageBoxManager >.Instance.CreateMessageBox( param );

    }

	/// <summary>
	/// The only path that calls the owner's default callback.
	/// </summary>
	void callback_dialog_default_ok() {
        if( callback_button_default_out != null ) {
            callback_button_default_out();
        }
	}

	/// <summary>
	/// Cancelling only plays a sound; no panel state changes.
	/// </summary>
	void callback_dialog_default_cancel() {
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE( SoundManager.SE_SYS_CANCEL1 );
	}

}
