using UnityEngine;
using UnityEngine.UI;
using System;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// オーダー受注演出.
/// </summary>
public class OrderApprovedAnnounceUI : MonoBehaviour
{
    /// <summary>
    /// ルートのヒエラルキーパス.
    /// </summary>
    private const string str_root = "OrderApprovedAnnounceUI";

    /// <summary>
    /// スタート遅延.
    /// </summary>
    private const float START_WAIT_TIME = 0.33333334f;

    /// <summary>
    /// 帯カットイン.
    /// </summary>
    private const float CUT_IN_TIME = 0.13333334f;

    /// <summary>
    /// 表示時間.
    /// </summary>
    private const float DISP_TIME = 1f;

    /// <summary>
    /// 帯フェードアウト.
    /// </summary>
    private const float FRAME_OUT_TIME = 0.13333334f;

    /// <summary>
    /// オーダー受注演出の状態.
    /// </summary>
    private enum State
    {
        /// <summary>
        /// 初期化.
        /// </summary>
        Init = 0,

        /// <summary>
        /// スタートウエイト.
        /// </summary>
        StartWait,

        /// <summary>
        /// 帯カットイン.
        /// </summary>
        BeltCutIn,

        /// <summary>
        /// 表示ウエイト.
        /// </summary>
        DispWait,

        /// <summary>
        /// 帯フレームアウト.
        /// </summary>
        FrameOut,

        /// <summary>
        /// 終了.
        /// </summary>
        Finish
    }

    /// <summary>
    /// NOTE :外部アクセス用.
    /// </summary>
    private static OrderApprovedAnnounceUI this_ui = null;

    /// <summary>
    /// 完了コールバック.
    /// </summary>
    private Action finish_callback = null;

    /// <summary>
    /// セピアエフェクト.
    /// </summary>
    [SerializeField]
    private Shader sepia_tone_effect = null;

    /// <summary>
    /// オーダー名.
    /// </summary>
    [SerializeField]
    private Text order_name_text = null;

    /// <summary>
    /// 状態.
    /// </summary>
    private State state = State.Init;

    /// <summary>
    /// 待ち時間.
    /// </summary>
    private float wait_time = 0f;

    /// <summary>
    /// 建ち上がり.
    /// </summary>
    private void Awake()
    {
        // Keeps the one instance that the static Play reaches; if a second copy wakes up, Play
        // goes to whichever one woke last.
        this_ui = this.gameObject.GetComponent<OrderApprovedAnnounceUI>();
        // Stop hides the banner, removes any SepiaTone from the main camera and shows the battle
        // and common UI again, so the scene starts with no effect left on.
        this.Stop();
    }

    /// <summary>
    /// Use this for initialization.
    /// </summary>
    private void Start()
    {
    }

    /// <summary>
    /// 更新.
    /// </summary>
    public void Update()
    {
        // One state step per frame, in the order Init, StartWait, BeltCutIn, DispWait, FrameOut,
        // Finish. Finish calls Stop, which deactivates the object, so Update stops running until
        // play activates it again.
        switch (this.state)
        {
            case State.Init:        { this.state_init(); }              break;
            case State.StartWait:   { this.state_start_wait(); }        break;
            case State.BeltCutIn:   { this.state_belt_out_in(); }       break;
            case State.DispWait:    { this.state_disp_wait(); }         break;
            case State.FrameOut:    { this.state_frame_out(); }         break;
            case State.Finish:      { this.Stop(); } break;
            default: break;
        }
    }

    /// <summary>
    /// 初期化.
    /// </summary>
    private void state_init()
    {
        // The timer is reset here because StartWait adds to it from zero.
        wait_time = 0f;

        // NOTE :UIマネジメントに登録.
        SingletonMonoBehaviour<UIManager>.Instance.RegisterRootUIObject(UIIndex.OrderApprovedAnnounceUI, this.gameObject);

        // NOTE :画面全体への配置.
        this.gameObject.transform.localPosition = UIManager.AnchorPosition(AnchorHoriz.Center, AnchorVert.Center);
        // The root scale follows the relative UI scale, but the belt offsets below are in
        // Screen.width units.
        this.gameObject.transform.localScale = new Vector2(UIManager.RelativeUIScale, UIManager.RelativeUIScale);

        // NOTE :画面解像度に対応する.
        SingletonMonoBehaviour<UIManager>.Instance.AlignmentSiblingUI();

        // NOTE :帯の位置をずらす.
        this.set_belt_x(-(Screen.width));

        // The name stays hidden until the belt reaches x = 0.
        if(null != order_name_text)
        {
            order_name_text.gameObject.SetActive(false);
        }

        // play calls state_init directly, so the first Update after play runs StartWait, not Init.
        this.state = State.StartWait;
    }

    /// <summary>
    /// スタートウエイト.
    /// </summary>
    private void state_start_wait()
    {
        wait_time += Time.deltaTime;
        if (wait_time >= START_WAIT_TIME)
        {
            this.state = State.BeltCutIn;

            // The SE plays once, on the frame the start delay ends, just as the belt starts to
            // move.
            SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_BTL_ITEM_GET);
        }
    }

    /// <summary>
    /// 帯カットイン.
    /// </summary>
    private void state_belt_out_in()
    {
        // The belt covers one screen width in CUT_IN_TIME. For example, with width 1280 at 60 fps,
        // dx is 1280 * 0.01667 / 0.1333, about 160 per frame, so it takes about 8 frames to go
        // from -1280 to 0.
        float dx = ((Screen.width) * Time.deltaTime / CUT_IN_TIME);
        this.move_belt_x(dx);

        if (this.gameObject.transform.localPosition.x >= 0f)
        {
            // Clamp to 0, because the last step usually passes 0.
            this.set_belt_x(0f);

            // There is no null check here, unlike in state_init, so order_name_text must be
            // assigned.
            order_name_text.gameObject.SetActive(true);

            this.state = State.DispWait;
            // DispWait counts from zero again.
            wait_time = 0f;
        }
    }

    /// <summary>
    /// 帯位置X設定.
    /// </summary>
    /// <param name="_x">座標X値.</param>
    private void set_belt_x(float _x)
    {
        var local_pos = this.gameObject.transform.localPosition;
        local_pos.x = _x;
        this.gameObject.transform.localPosition = local_pos;
    }

    /// <summary>
    /// 帯位置X移動.
    /// </summary>
    /// <param name="_x">座標X値(ローカル).</param>
    private void move_belt_x(float _x)
    {
        var local_pos = this.gameObject.transform.localPosition;
        local_pos.x += _x;
        this.gameObject.transform.localPosition = local_pos;
    }

    /// <summary>
    /// 表示ウエイト.
    /// </summary>
    private void state_disp_wait()
    {
        wait_time += Time.deltaTime;
        if (wait_time >= DISP_TIME)
        {
            this.state = State.FrameOut;
        }
    }

    /// <summary>
    /// 帯フェードアウト.
    /// </summary>
    private void state_frame_out()
    {
        float dx = ((Screen.width) * Time.deltaTime / FRAME_OUT_TIME);
        this.move_belt_x(dx);

        // Exit speed matches the cut-in. The belt moves from 0 to +Screen.width, so it leaves on
        // the opposite side from where it came in.
        if (this.gameObject.transform.localPosition.x >= (Screen.width))
        {
            this.set_belt_x((Screen.width));

            this.state = State.Finish;

            // NOTE :完了コールバック.
            if (null != finish_callback)
            {
                // The callback is cleared before it is called, so it can fire only once per play.
                Action callback = finish_callback;
                finish_callback = null;
                callback();
            }
        }
    }

    /// <summary>
    /// 再生.
    /// </summary>
    /// <param name="_name">オーダー名.</param>
    /// <param name="_finish_callback">完了コールバック.</param>
    public static void Play(string _name, Action _finish_callback = null)
    {
        // Play does nothing, and the callback is never called, if no instance has woken up.
        if (null != this_ui)
        {
            this_ui.play(_name, _finish_callback);
        }
    }

    public void Destroy()
    {
    }

    /// <summary>
    /// 再生.
    /// </summary>
    /// <param name="_name">オーダー名.</param>
    /// <param name="_finish_callback">完了コールバック.</param>
    private void play(string _name, Action _finish_callback)
    {
        // This checks the current text, not _name. A Text component's text is normally not null,
        // so the name is almost always set.
        if (order_name_text.text != null)
        {
            order_name_text.text = _name;
        }

        this.gameObject.SetActive(true);

        GameObject main_camera = SingletonMonoBehaviour<GameManager>.Instance.mainCameraGameObject;
        // A new SepiaTone is added on each play. GetComponent then returns the first one, so if an
        // earlier effect is still there, the new shader may go to that one. Stop removes only one
        // component per call.
        main_camera.AddComponent<SepiaTone>();
        SepiaTone sepia_tone = main_camera.GetComponent<SepiaTone>();

        sepia_tone.shader = sepia_tone_effect;

        SingletonMonoBehaviour<UIBtlManager>.Instance.Visible = false;

        // NOTE :共通UIは非表示..
        SingletonMonoBehaviour<UICommonManager>.Instance.Visible = false;

        // NOTE :各変数の掃除.
        finish_callback = _finish_callback;
        // play resets the state machine here, so calling play while the banner is still running
        // starts the animation over.
        this.state_init();
    }

    /// <summary>
    /// 帯演出の停止.
    /// </summary>
    public void Stop()
    {
        this.gameObject.SetActive(false);

        GameObject main_camera = SingletonMonoBehaviour<GameManager>.Instance.mainCameraGameObject;
        Component sepia_tone = main_camera.GetComponent<SepiaTone>();
        // If the camera has no SepiaTone, this is Destroy(null), which Unity ignores.
        Destroy(sepia_tone);

        SingletonMonoBehaviour<UIBtlManager>.Instance.Visible = true;

        // NOTE :共通UIは表示.
        SingletonMonoBehaviour<UICommonManager>.Instance.Visible = true;
    }
}
