/*
 * Shows one modal message box at a time, built from a ParamMessageBox request. Awake finds the
 * child UI parts, and Start hides them and adds the zoom animation controller, so Start must run
 * before the first CreateMessageBox. Creation picks a button set and size from the box type, has
 * GeneralWindowButtonManager build the buttons, sizes the base from the base_offset table, sets
 * the text and filter, starts the zoom and registers with WindowFocusManager. A button press sets
 * is_pressed, Update closes the box after end_time, then creates any queued request. The text is
 * revealed only on the frame where the zoom switches from running to finished while the frame is
 * visible.
 */
using UnityEngine;
using UnityEngine.UI;
using WordsAndText;

/// <summary>
/// MessageBox管理クラス
/// </summary>
public class MessageBoxManager : SingletonMonoBehaviour<MessageBoxManager> , IWindow {
    #region 定数

    /** メッセージボックスのパス */
    public const string strMessagePath = "MessageBox";

    /** UIを表示するパス */
    public const string strUIRootPath = "UI";

    /** ベースのパス */
    private const string str_base_path = "base";

    /** フレームのパス */
    private const string str_frame_path = "Frame";

    /** テキストのパス */
    private const string str_text_path = "text";

    /** フィルターのパス */
    private const string str_filter_path = "Filter";


    /** ズームインする倍率の最小 */
    private const float ZOOM_MIN_SIZE = 0.3f;

    /** ズームインする倍率の最大 */
    private const float ZOOM_MAX_SIZE = 1.0f;

    /** 0 ~ 255を 0 ~ 1 で表現するための逆数 */
    private const float color_reciprocal = 0.003921569f;

    #endregion


    #region 処理回数

    /// <summary>
    /// 処理回数の無効値
    /// </summary>
    public const int INVALID_PROCESS_COUNT = -1;

    #endregion


    #region メンバ変数

    /** メッセージボックスのルートRectTransform */
    private RectTransform rect_root;

    /** ベースのRectTransform */
    private RectTransform rect_base;

    /** フレームのRectTransform */
    private RectTransform rect_frame;

    /** テキスト */
    private Text text;

    /** 各ベース画像 */
    private BaseOffset[] base_offset = new []{
        new BaseOffset(new Vector2(1246,0642), new Vector2(0, 50)),
        new BaseOffset(new Vector2(1246,0750), new Vector2(0,  4)),
        new BaseOffset(new Vector2(0420,0160), new Vector2(0,-10)),
        new BaseOffset(new Vector2(0420,0280), new Vector2(0,-10)), 
        new BaseOffset(new Vector2(0420,0400), new Vector2(0,-10)), 
        new BaseOffset(new Vector2(0420,0520), new Vector2(0,-10)),
        new BaseOffset(new Vector2(0640,0720), new Vector2(0,-10)),
    };

    /** filter用のImage */
    private Image filter;

    /** このオブジェクトが押されたか */
    private bool is_pressed = false;

    /** 再生時間 */
    private float time_count = 0f;

    /** 説明終了時間 */
    private float end_time = 0.2f;

    /** UIアニメーションコントローラー */
    private UIAnimationController anim_ctl;

    /** 実行パラメータ */
    private ParamUIAnimation param;

    /** 終了していたか */
    private bool old_anim_end = true;

    /** 次MessageBoxを生成できるか */
    private ParamMessageBox next_message_box_param = null;


    /// <summary>
    /// 抜ける状態の時の<see cref="GeneralWindowButtonManager.OnGeneralWindowButton"/>を指定 
    /// ※&lsquo;Esc&rsquo;キー押下時を含む
    /// </summary>
    private GeneralWindowButtonManager.OnGeneralWindowButton cancel_callback = null;

    #endregion

    #region プロパティ

    /// <summary>
    /// IWindowの操作機能が可能かの取得用プロパティ
    /// </summary>
    public bool IsEnableControll { get; private set; }

    /// <summary>
    /// ウィンドウの優先度
    /// </summary>
    public WindowPriority Priority { get { return WindowPriority.MessageBox; } }

    #endregion

    #region PublicMethod

    /// <summary>
    /// Escを押した際に呼ばれる通知用関数
    /// ※現在このインスタンスがフォーカスを取っている場合のみ呼び出し可能
    /// </summary>
    public void OnEscape()
    {
        // Esc runs only the escape callback taken from the last ParamMessageBox passed to
        // CreateMessageBox; when that is null, Esc does nothing.
        if (cancel_callback != null)
            cancel_callback();
    }

    #endregion

    #region プロパティ

    /// <summary>
    /// 表示しているか
    /// 
    /// 消えるまでに時間がかかるのでbase_imageで判定
    /// </summary>
    public bool isAwake
    {
        get
        {
            // Before Awake has found the base this returns false; after that, visibility follows
            // the base, which setup_frames turns on and deactivate_all turns off.
            if (rect_base != null)
            {
                return rect_base.gameObject.activeSelf;
            }

            return false;
        }
    }

    /// <summary>
    /// MessageBoxの生成回数の取得
    /// </summary>
    public int proccessCount { get; private set; }

    #endregion

    #region Unity標準関数

    /// <summary>
    /// <see cref="MonoBehaviour.Awake"/>
    /// </summary>
    private new void Awake()
    {
        // 子に<see cref="GeneralWindowButtonManager"/>クラスを所持させる
        var button_manager = SingletonMonoBehaviour<GeneralWindowButtonManager>.Instance;
        // The button manager is created here, ahead of Start, so that deactivate_all in Start can
        // already call DeactivateAll on it.
        button_manager.Create();

        // UIManagerの子オブジェクトにする
        SetParent("UIManager");

        // ベースのRectTransformの取得
        rect_base = UIManager.FindChildObject(strMessagePath + "/" + strUIRootPath + "/" + str_base_path).GetComponent<RectTransform>();

        // フレームのRectTransformの取得
        rect_frame = UIManager.FindChildObject(strMessagePath + "/" + strUIRootPath + "/" + str_frame_path).GetComponent<RectTransform>();

        // テキスト取得
        text = UIManager.FindChildObject(strMessagePath + "/" + strUIRootPath + "/" + str_text_path).GetComponent<Text>();

        // フィルター取得追加
        var filter_obj = UIManager.FindChildObject(strMessagePath + "/" + str_filter_path);
        // The filter is looked up directly under MessageBox, not under the UI root used for the
        // base, frame and text.
        filter = filter_obj.GetComponent<Image>();

        // MessageBoxのRectTransform取得
        rect_root = UIManager.FindChildObject(strMessagePath).GetComponent<RectTransform>();
        // Resets the root to its anchor so the base_offset positions are measured from there.
        rect_root.anchoredPosition = Vector2.zero;
    }

    /// <summary>
    /// <see cref="MonoBehaviour.Start"/>
    /// </summary>
    private void Start()
    {
        // 非表示化
        deactivate_all();

        // ズームイン制御を一緒に付けておく
        anim_ctl = rect_base.parent.gameObject.AddComponent<UIAnimationController>();

        // パラメータ取得
        param = new ParamUIAnimation();
        // The zoom lasts 0.12 s and scales from 0.3 to 1.0 with a back-out curve, so it overshoots
        // slightly before settling.
        param.SetAnimationTime(0.120f);
        param.SetScaleAnimation(new Vector2(ZOOM_MIN_SIZE, ZOOM_MIN_SIZE), new Vector2(ZOOM_MAX_SIZE, ZOOM_MAX_SIZE),
            InterpolationType.BACK_OUT);
    }

    /// <summary>
    /// 自身含めた全てのオブジェクトを表示させないようにする
    /// </summary>
    private void deactivate_all()
    {
        // ボタン非表示化
        var button_manager = SingletonMonoBehaviour<GeneralWindowButtonManager>.Instance;
        // Also called from Start, so CloseWindow is sent once before any box has opened.
        button_manager.DeactivateAll();

        // GameObjectを非アクティブ化
        rect_base.gameObject.SetActive(false);   // ベース
        rect_frame.gameObject.SetActive(false);  // ベースメッセージ
        text.gameObject.SetActive(false);        // テキスト
        filter.gameObject.SetActive(false);      // フィルター

        // フォーカスを持つ対象が無くなった事を通知
        Singleton<WindowFocusManager>.Instance.CloseWindow(this);
    }

    /// <summary>
    /// <see cref="MonoBehaviour.Update"/>
    /// </summary>
    private void Update ()
    {
        // ズームが終わったらテキスト表示
        if (anim_ctl.is_end == true && old_anim_end == false && rect_frame.gameObject.activeSelf == true)
            text.gameObject.SetActive(true);

        // 終わっていたかを保存
        old_anim_end = anim_ctl.is_end;

        // After a button press the box stays up for end_time; with the 0.2 s default at 60 fps
        // that is about 12 frames before it closes.
        if (is_pressed == true)
        {
            time_count += Time.deltaTime;

            // The first frame where the total reaches end_time closes the box; Cancel resets
            // is_pressed and time_count so this runs only once per press.
            if (time_count >= end_time)
            {
                // Cancel hides the base first, so the queued request below passes the
                // already-shown check and is built instead of being queued again.
                Cancel();

                // 次のメッセージボックス生成リクエストがあれば実行
                if (next_message_box_param != null)
                    CreateMessageBox(next_message_box_param);
            }
        }
    }

    #endregion

    #region メッセージボックス関連

    /// <summary>
    /// メッセージボックス生成(生成した<see cref="MessageBox"/>の情報は返ってこないので生成後の変更は出来ない)
    /// </summary>
    /// <param name="_param">生成用パラメータ</param>
    /// <returns>正常終了時は処理回数を返し、異常終了は<see cref="INVALID_PROCESS_COUNT"/>を返す。</returns>
    public int CreateMessageBox(ParamMessageBox _param)
    {
        // A null request is rejected before any state changes.
        if (_param == null)
            return INVALID_PROCESS_COUNT;   // 無効なパラメータ

        // 既に自身が表示されているかをチェック
        if (rect_base.gameObject.activeSelf == true)
        {
            // Disable drops the request. Enable queues it for Update to create after the
            // current box closes.
            if (_param.overwriteMode == ParamMessageBox.OverwriteMode.Disable)
                return INVALID_PROCESS_COUNT;   // 生成をキャンセル

            // Only one request is kept: a later request arriving while the box is open replaces an
            // earlier queued one. The caller gets INVALID_PROCESS_COUNT even though the request
            // will still be shown.
            this.next_message_box_param = _param;

            return INVALID_PROCESS_COUNT;
        }

        // Clears the queue so Update will not build the same request again after this box closes.
        this.next_message_box_param = null; // 次作成パラメータを無効化

        // コールバック書き換え
        _param.AddCallBackAll(new GeneralWindowButtonManager.OnGeneralWindowButton(call_back));

        // キャンセル時のコールバックを取得
        cancel_callback = _param.GetEscapeCalllback();

        // ボタンセットを取得
        var button_set = GeneralWindowButtonManager.ButtonSet.Horizon_1;

        // サイズを取得
        var size = Size.Default;

        // 文字を表示するか
        var is_activate_message = true;


        // The Selections types show the message frame, and only Selections4 changes size. The Skit
        // types hide the frame, which also keeps the text hidden, since Update shows text only
        // while the frame is active.
        switch (_param.messageType)
        {
        case MessageBoxType.Selections1:
            button_set = GeneralWindowButtonManager.ButtonSet.Horizon_1;
            size = Size.Default;            
            break;

        case MessageBoxType.Selections2:
            button_set = GeneralWindowButtonManager.ButtonSet.Horizon_2;
            size = Size.Default;            
            break;

        case MessageBoxType.Selections3:
            button_set = GeneralWindowButtonManager.ButtonSet.Horizon_3;
            size = Size.Default;              
            break;

        // Four choices use the two-row Double_4 layout with their own Select4 size.
        case MessageBoxType.Selections4:
            button_set = GeneralWindowButtonManager.ButtonSet.Double_4;
            size = Size.Select4;              
            break;
            
        // Skit types stack buttons vertically and show no message text.
        case MessageBoxType.Skit1:
            button_set = GeneralWindowButtonManager.ButtonSet.Vartical_1;
            size = Size.Skit1;
            is_activate_message = false;   
            break;
            
        case MessageBoxType.Skit2:
            button_set = GeneralWindowButtonManager.ButtonSet.Vartical_2;
            size = Size.Skit2;
            is_activate_message = false;      
            break;

        case MessageBoxType.Skit3:
            button_set = GeneralWindowButtonManager.ButtonSet.Vartical_3;
            size = Size.Skit3;
            is_activate_message = false;      
            break;

        case MessageBoxType.Skit4:
            button_set = GeneralWindowButtonManager.ButtonSet.Vartical_4;
            size = Size.Skit4;
            is_activate_message = false;     
            break;

        // UserPolicy stacks three buttons vertically and, unlike the Skit types, keeps the message
        // frame.
        case MessageBoxType.UserPolicy:
            button_set = GeneralWindowButtonManager.ButtonSet.Vartical_3;
            size = Size.UserPolicy;
            break;

        // Unknown types stop here without building buttons or showing anything.
        default:
            // メッセージボックスの種類が異常
            return INVALID_PROCESS_COUNT;
        }

        // ボタンを生成
        if (SingletonMonoBehaviour<GeneralWindowButtonManager>.Instance.CreateButtonSet(button_set, _param.paramButtons) == false)
            return INVALID_PROCESS_COUNT;

        // フレームを生成
        setup_frames(size, is_activate_message);

        // テキスト表示位置を指定
        text.alignment = _param.textAnchor;

        // テキストコンポーネントを取得し、指定されたサイズを代入
        text.text = _param.textMessage;
        
        // 表示
        filter.gameObject.SetActive(true);
        // The filter is switched on and then off again when NONE is requested. The alpha is the
        // enum's integer value times 1/255, so a value of 128 gives about 0.502.
        if (_param.filterAlpha == ParamMessageBox.AlphaStrength.NONE)
            filter.gameObject.SetActive(false);     // フィルタ無し        

        // フィルターを生成
        filter.color = new Color(0f, 0f, 0f, (int)_param.filterAlpha * color_reciprocal);
        
        // ズームインの場合
        if (_param.isZoomIn == true)
            anim_ctl.RunAnimation(param);        // 実行
        else
            anim_ctl.RunAnimation(new ParamUIAnimation()); // 強制的に拡大表示

        // アニメーションが終わっているかを取得
        old_anim_end = anim_ctl.is_end;

        // 操作可能にする
        IsEnableControll = true;

        // メッセージボックスが生成されたのでフォーカスを持つ対象が出来た事を通知する
        Singleton<WindowFocusManager>.Instance.OpenWindow(this);

        // 成功したので処理回数を加算して返す
        ++proccessCount;
        // ++ can at most reach int.MaxValue, which is reset to 0. A successful call therefore
        // returns a value from 0 up to int.MaxValue − 1, and never −1.
        if (proccessCount >= int.MaxValue)
            proccessCount = 0;

        // The caller can compare this count with the value from a later call to tell its own box
        // apart from later boxes.
        return proccessCount;
    }

    /// <summary>
    /// 文字列から単一的なメッセージボックスを生成(生成した<see cref="MessageBox"/>の情報は返ってこないので生成後の変更は出来ない)
    /// </summary>
    /// <param name="_message">出したい文字列</param>
    /// <returns>正常終了時は処理回数を返し、異常終了は<see cref="INVALID_PROCESS_COUNT"/>を返す。</returns>
    public int CreateMessageBox(string _message, System.Action onCloseCallBack)
    {
        // 文字列からパラメータを設定する
        var param = new ParamMessageBox();
        // A single-button box of type Selections1 that uses the given text as its message.
        param.SetParameters(MessageBoxType.Selections1, _message);

        // ボタンのテキスト
        var ok_text = TextDataManager.Instance.GetChoiceText(ChoiceTextID.Close);

        // The button label is the Close choice text. The lambda plays the enter sound and then
        // runs onCloseCallBack, which must not be null, or invoking it throws. CreateMessageBox
        // also attaches call_back to the button, so pressing it closes the box.
        param.AddButtonParamater(ok_text, true, (() => 
            {
                // 効果音を再生
                SoundManager.Instance.PlayOneShotSE(SoundManager.SE_SYS_ENTER1);

                // キャンセルのコールバックを設定
                onCloseCallBack();
            }));

        // メッセージボックス生成し結果を返す
        return CreateMessageBox(param);
    }

    /// <summary>
    /// フレームを生成するかを選択する
    /// </summary>
    /// <param name="_size">サイズ</param>
    /// <param name="_is_activate_message">フレームを表示するか</param>
    private void setup_frames(Size _size, bool _is_activate_message)
    {
		// The Size value is used as an index into base_offset, so the enum order must match the
		// table rows. For example, Skit1 is index 2, which gives size (420,160) and anchor
		// (0,-10).
		int size_index = (int)_size;

        // 位置を設定
        rect_base.anchoredPosition  = base_offset[size_index].ancharPosition;

		// サイズを取得
        var size = base_offset[size_index].baseSize;

        // 追加で変動するサイズを追加
        var button_manager = SingletonMonoBehaviour<GeneralWindowButtonManager>.Instance;
        // extension_width comes from the button set created just before this call in
        // CreateMessageBox, so buttons must be built before the frames. For example, Default gives
        // a width of 1246 plus that extension.
        size.x += button_manager.extension_width;
        rect_base.sizeDelta = size;
        
        // 表示する
        rect_base.gameObject.SetActive(true);
        // The frame is shown and then hidden again when the type has no message.
        rect_frame.gameObject.SetActive(true);

        // メッセージを表示させない場合
        if (_is_activate_message == false)
            rect_frame.gameObject.SetActive(false);

        // 後の処理で文字も表示するので、ここでは非表示化しておく
        text.gameObject.SetActive(false);
    }

    /// <summary>
    /// ボタンが呼んでもらえるコールバック(これを実行したら抜ける)
    /// </summary>
    private void call_back()
    {
        // Buttons stop responding at once, so repeated presses during the closing delay do not
        // trigger this again.
        SingletonMonoBehaviour<GeneralWindowButtonManager>.Instance.AllButtonNonResponse();

        // Starts the timer that Update uses to close the box.
        is_pressed = true;

        // これ以降は操作不能
        IsEnableControll = false;
    }

    /// <summary>
    /// 終了処理
    /// </summary>
    public void Cancel()
    {
        // Can also be called from outside to close the box at once. It clears the press state and
        // timer so the next box starts fresh; the queued request is not touched here.
        deactivate_all();

        is_pressed = false;
        time_count = 0f;
    }

    #endregion

    #region 文字系関連

    /// <summary>
    /// テキストを書き換える
    /// </summary>
    public void SetText(string _str_text)
    {
        // Changes only the displayed string, not the base size or the text alignment.
        text.text = _str_text;
    }

    #endregion

    #region その他

    /// <summary>
    /// 指定したキャンバスに親子関係を構築する
    /// </summary>
    public void MoveCanvas(CanvasType _canvas_type)
    {
        // Moves the whole message box, including the filter, under the chosen canvas.
        SingletonMonoBehaviour<UIManager>.Instance.SetCanvasChild(_canvas_type, rect_root);
    }

    public void InitalizeHierarch()
    {
        // Moves the root back using UIManager's overload that takes no canvas type.
        SingletonMonoBehaviour<UIManager>.Instance.SetCanvasChild(rect_root);
    }
    #endregion

    #region サブクラス

    /// <summary>
    /// 各メッセージのオフセット値
    /// </summary>
    private class BaseOffset
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="_size">画像のサイズ</param>
        /// <param name="_anchar_pos">アンカー座標</param>
        public BaseOffset(Vector2 _size, Vector2 _anchar_pos)
        {
            // Both values are set only here and are read-only afterwards, so the table rows are
            // fixed once built.
            this.baseSize = _size;
            this.ancharPosition = _anchar_pos;
        }

        /// <summary>
        /// ベース画像のサイズ
        /// </summary>
        public Vector2 baseSize { get; private set; }

        /// <summary>
        /// アンカー座標
        /// </summary>
        public Vector2 ancharPosition { get; private set; }
    }

    /// <summary>
    /// メッセージサイズ
    /// </summary>
    private enum Size
    {
        /// <summary>
        /// Each member's position is its row in base_offset: Default is row 0, and so on through
        /// UserPolicy as row 6.
        /// </summary>
        Default,
        Select4,
        Skit1,
        Skit2,
        Skit3,
        Skit4,
        UserPolicy,

        /// <summary>
        /// Equals the member count (7), which matches the number of base_offset rows; no code here
        /// uses it as an index.
        /// </summary>
        Total
    }

    #endregion
}
