/*
 * Shows a single scrolling message box, with a title and a body text, inside the UI manager's
 * hierarchy. Awake finds the child objects by joining path constants, caches the body rect, the
 * scroll component and the mask's starting x, hooks the close button, and hides the root. Start
 * waits for the text data to load before labelling the close button and setting is_enable_manager.
 * Open fills the title and body, sizes the body to fit its text, shows or hides the scroll bar,
 * resets the scroll offset and registers with the window focus manager. Close, the close button
 * and OnEscape hide the box and unregister it, and IsEnableControll follows these open and close
 * calls.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using WordsAndText;

public class MessageBoxScrollManager : SingletonMonoBehaviour<MessageBoxScrollManager> , IWindow {
    /// <summary>
    /// Each path is the root name joined with a child suffix, e.g. "MessageBoxScroll" +
    /// "/ScrollMask/Text"; PATH_TITLE_TEXT and PATH_CLOSE_TEXT have the same value but are appended
    /// to different parents.
    /// </summary>
    private const string PATH_ROOT_MESSAGE_BOX_SCROLL = "MessageBoxScroll";
    private const string PATH_TITLE                   = "/MessageBoxScrollTitle";
    private const string PATH_TITLE_TEXT              = "/Text";
    private const string PATH_SCROLL_BAR              = "/MessageBoxScrollScrollBar";
    private const string PATH_SCROLL_MASK             = "/ScrollMask";
    private const string PATH_SCROLL_TEXT             = "/ScrollMask/Text";
    private const string PATH_CLOSE                   = "/MessageBoxScrollButtonClose";
    private const string PATH_CLOSE_TEXT              = "/Text";

    GameObject   message_box_scroll;
    CommonButton button_close;
    RectTransform text_rect;

    UIScrollRect scroll_rect;
    /// <summary>
    /// The mask's local x as laid out, captured in Awake and restored by check_scroll whenever the
    /// text overflows.
    /// </summary>
    float        scroll_mask_default_x;

    /// <summary>
    /// Stays false until Start has finished waiting for the text data.
    /// </summary>
    bool is_enable_manager = false;

    public bool IsEnableControll{ get; private set; }

    /// <summary>
    /// 優先度を取得
    /// </summary>
    public WindowPriority Priority {
        get { return WindowPriority.MessageBoxScroll; }
    }

    // ------------------------------
    // 初期化
    // ------------------------------
    private void Awake(){
        SetParent( "UIManager");

        message_box_scroll = find_child_object( PATH_ROOT_MESSAGE_BOX_SCROLL);
        // The root is moved to the world origin before it is hidden at the end of Awake.
        message_box_scroll.transform.position = Vector3.zero;

        GameObject _object = null;

        _object     = find_child_object( PATH_ROOT_MESSAGE_BOX_SCROLL + PATH_SCROLL_TEXT);
        text_rect   = _object.GetComponent<RectTransform>();

        _object     = find_child_object( PATH_ROOT_MESSAGE_BOX_SCROLL + PATH_SCROLL_MASK);
        scroll_rect = _object.GetComponent<UIScrollRect>();
        // Read in Awake, before check_scroll can ever move the mask to x = 0, so it keeps the
        // layout's own offset.
        scroll_mask_default_x = _object.transform.localPosition.x;

        _object      = find_child_object( PATH_ROOT_MESSAGE_BOX_SCROLL + PATH_CLOSE);
        button_close = _object.GetComponent<CommonButton>();
        button_close.SetResponse( callback_button_close);

        // Starting hidden makes IsOpen return false until the first Open.
        message_box_scroll.SetActive( false);
    }
    private IEnumerator Start() {
        // The coroutine polls once per frame, so the close label is looked up only after the text
        // data reports isReady.
        while( !Singleton<TextDataManager>.Instance.isReady ){
            yield return null;
        }

        //---- ボタンの表示
        GameObject _game_object = find_child_object( PATH_ROOT_MESSAGE_BOX_SCROLL + PATH_CLOSE + PATH_CLOSE_TEXT );
        _game_object.GetComponent<UnityEngine.UI.Text>().text = Singleton<TextDataManager>.Instance.GetChoiceText( ChoiceTextID.Close );


        is_enable_manager = true;
    }

    /// <summary>
    /// Title, Text 部の表示
    /// </summary>
    private void set_title_and_text( string _title, string _text){
        //---- タイトル
        GameObject _game_object = null;

        _game_object = find_child_object( PATH_ROOT_MESSAGE_BOX_SCROLL + PATH_TITLE + PATH_TITLE_TEXT);
        _game_object.GetComponent<Text>().text = _title;
        
        //---- テキスト
        _game_object = find_child_object( PATH_ROOT_MESSAGE_BOX_SCROLL + PATH_SCROLL_TEXT);
        _game_object.GetComponent<Text>().text = _text;

        //---- テキストサイズを戻す
        Text         _text_object = _game_object.GetComponent<Text>();
        RectTransform _rect       = _game_object.GetComponent<RectTransform>();
        // The width is kept and the height becomes the text's preferred height; check_scroll
        // compares this height, so the resize must happen before it runs.
        _rect.sizeDelta = new Vector2( _text_object.rectTransform.sizeDelta.x, _text_object.preferredHeight );

        check_scroll();
    }
    /// <summary>
    /// スクロール範囲チェック
    /// </summary>
    private void check_scroll(){

        
        //---- スクリーン部サイズ
        GameObject _scroll_mask_object = find_child_object( PATH_ROOT_MESSAGE_BOX_SCROLL + PATH_SCROLL_MASK);
        float _mask_height = _scroll_mask_object.GetComponent<RectTransform>().sizeDelta.y;

        //---- テキスト部サイズ
        GameObject _text_object = find_child_object( PATH_ROOT_MESSAGE_BOX_SCROLL + PATH_SCROLL_TEXT);
        float _text_height = _text_object.GetComponent<RectTransform>().sizeDelta.y;
        
        // When the text fits inside the mask, the scroll bar is hidden and the mask is moved to x
        // = 0. Otherwise the bar is shown and the mask goes back to its original x.
        GameObject _scroll_bar = find_child_object( PATH_ROOT_MESSAGE_BOX_SCROLL + PATH_SCROLL_BAR);
        // With a mask height of 300, a text height of 280 hides the bar, while 300 or 450 shows
        // it, because equal heights count as overflowing.
        if( _text_height < _mask_height ){
            _scroll_bar.SetActive( false );
            _scroll_mask_object.transform.localPosition = new Vector3( 0, _scroll_mask_object.transform.localPosition.y, _scroll_mask_object.transform.localPosition.z );
        } else {
            _scroll_bar.SetActive( true );
            _scroll_mask_object.transform.localPosition = new Vector3( scroll_mask_default_x, _scroll_mask_object.transform.localPosition.y, _scroll_mask_object.transform.localPosition.z );
        }
    }

    // ------------------------------
    // パスからオブジェクト取得
    // ------------------------------
    private GameObject find_child_object( string _path ){
        // Every call searches again with the full path; this helper keeps no cache.
        GameObject _object = UIManager.FindChildObject( _path );

        return _object;
    }
    // ------------------------------
    // メッセージのみのメッセージボックスを開く
    // ------------------------------
    public bool IsOpen(){
        // Uses the root's own active flag, so the result does not depend on whether a parent
        // object is active.
        return message_box_scroll.activeSelf;
    }
    public void Open( string _title, string _text){
        // Opening while already open is ignored, and the new title and text are dropped.
        if( IsOpen() ){
            return;
        }
        set_title_and_text( _title, _text );
        message_box_scroll.SetActive( true);

        // Only the vertical offset is reset to 0, keeping x, and the mask's scroll component is
        // then told to Stop, so every opening starts from the same scroll position.
        Vector3 _text_position = new Vector3( text_rect.anchoredPosition.x, 0, 0 );
        text_rect.anchoredPosition = _text_position;
        scroll_rect.Stop();

        button_close.SetDestinationColor();

        // The focus manager receives this window, whose Priority is
        // WindowPriority.MessageBoxScroll.
        Singleton<WindowFocusManager>.Instance.OpenWindow( this );

        IsEnableControll = true;
    }

    // ------------------------------
    // メッセージボックスを閉じる
    // ------------------------------
    public void Close( ){
        // Close does not check IsOpen, so calling it on a closed box still calls CloseWindow.
        message_box_scroll.SetActive( false);

        Singleton<WindowFocusManager>.Instance.CloseWindow( this );

        IsEnableControll = false; 
    }

    /// <summary>
    /// 入力チェック
    /// </summary>
    private void Update(){
        if( is_enable_manager == false ){
            return;
        }
    }

    // ------------------------------
    // CommonButon - コールバック
    // ------------------------------
    private void callback_button_close(  ){
        Close();
        // The same handler is registered again after closing, as SubMenuIcon.on_button_event also
        // does with its button.
        button_close.SetResponse( callback_button_close );
    }


    /// <summary>
    /// WindowStackのOnEscapCallback
    /// </summary>
    public void OnEscape() {
        // Escape from the window stack closes the box like the button does, but without
        // registering the button handler again.
        Close();
    }
}
