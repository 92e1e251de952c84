/*
 * Shows a seconds countdown at the top right of the battle screen and reports when it reaches
 * zero. Three countdown types are filled in by a coroutine once text data is ready. Each has its
 * own length but shares one label text. SetCountDownSec or SetCountDownSecOrder starts a
 * countdown. Update then takes whole seconds off it and redraws the two digit images. At zero the
 * object hides and pauses, and it notifies either the order manager or the mission manager.
 * StopCountDown hides it without any notification.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using WordsAndText;

/// <summary>
/// カウントダウン表示
/// </summary>
public class UIBtlCountDown : SingletonMonoBehaviour<UIBtlCountDown>
{
    /// <summary>
    /// Pairs the label text with the starting seconds for one countdown type.
    /// </summary>
    private class CountDownParameter
    {
        public CountDownParameter(string _count_down_text, int _count_down_sec)
        {
            countDownText = _count_down_text;
            countDownSec = _count_down_sec;
        }

        public string countDownText { get; private set; }
        public int countDownSec { get; private set; }
    }

    /// <summary>
    /// Starting seconds: 40 for a normal mission, 20 for the tutorial and 30 for an order.
    /// </summary>
    private const int MISSION_SUCCESS_WAIT_SEC = 40;
    private const int MISSION_SUCCESS_WAIT_SEC_TUTORIAL = 20;
    private const int MISSION_SUCCESS_WAIT_SEC_ORDER = 30;

    private const string PATH_COUNT_DOWN = "BattleUI/CountDown";
    private const string PATH_IMAGES_SEC = "/sec_";
    private const string PATH_TEXT = "/text";

    /// <summary>
    /// Number of digit images, so values up to two digits can be shown.
    /// </summary>
    private const int MAX_SEC = 2;

    private const float pos_ui_y = -300.0f;

    private GameObject gobj_count_down;
    /// <summary>
    /// Replaced in Awake by the images found under "sec_" children.
    /// </summary>
    private Image[] array_image_sec = new Image[MAX_SEC];
    private Text text;

    private readonly Color32 min_sec_color = new Color(235, 0, 0, 255);

    /// <summary>
    /// 構成：秒
    /// </summary>
    private int current_sec = -1;

    /// <summary>
    /// Time gathered since the last whole-second step; the fraction is kept between steps so no
    /// time is lost.
    /// </summary>
    private float past_time_sec;
    private bool is_pause;

    /// <summary>
    /// Indexed by the numeric CountDownType value; entries stay null until the loading coroutine
    /// fills them.
    /// </summary>
    private CountDownParameter[] array_count_down_parameter = new CountDownParameter[(int)CountDownType.Max];

    /// <summary>
    /// Chooses which manager is told when the count reaches zero; true sends it to OrderManager.
    /// </summary>
    private bool is_order = false;

    private void Awake()
    {
        SetParent("UIBtlManager");

        gobj_count_down = UIManager.FindChildObject(PATH_COUNT_DOWN);

        array_image_sec = UIManager.FindNumberedChildObject<Image>(PATH_COUNT_DOWN + PATH_IMAGES_SEC, MAX_SEC);

        GameObject gobj_text = UIManager.FindChildObject(PATH_COUNT_DOWN + PATH_TEXT);
        text = gobj_text.GetComponent<Text>();

        text.color = Color.white;

        //ミッションクリアまでのカウントダウンの最小値であるフォントカラーを赤で設定する処理であり、何故これが動作しているか不明
        foreach (Image image_sec in array_image_sec)
        {
            image_sec.color = min_sec_color;
        }
    }

	// Use this for initialization
	private void Start ()
    {
        if (null != gobj_count_down)
        {
            // Placed at the top-right anchor and then 300 units lower.
            Vector3 pos = UIManager.AnchorPosition(AnchorHoriz.Right, AnchorVert.Top);
            pos.y += pos_ui_y;

            gobj_count_down.GetComponent<RectTransform>().anchoredPosition = pos;
        }

        // Starts at zero, which pauses and hides the countdown until a type is started.
        set_count_sec(0);

        // Parameters depend on loaded text, so they are filled in later; a start request made
        // before that finds no parameter.
        StartCoroutine(wait_text_load_coroutine());
    }

    /// <summary>
    /// テキストデータロード待機
    /// </summary>
    IEnumerator wait_text_load_coroutine()
    {
        // Polls once per frame until the text manager is ready.
        while(!Singleton<TextDataManager>.Instance.isReady)
        {
            yield return null;
        }

        CountDownParameter parameter;
        parameter = new CountDownParameter(Singleton<TextDataManager>.Instance.GetMenuTextData(MenuTextID.MissionFinishCountDown), MISSION_SUCCESS_WAIT_SEC);
        set_parameter(CountDownType.MissionFinish, parameter);

        parameter = new CountDownParameter(Singleton<TextDataManager>.Instance.GetMenuTextData(MenuTextID.MissionFinishCountDown), MISSION_SUCCESS_WAIT_SEC_TUTORIAL);
        set_parameter(CountDownType.MissionFinishTutorial, parameter);

        parameter = new CountDownParameter(Singleton<TextDataManager>.Instance.GetMenuTextData(MenuTextID.MissionFinishCountDown), MISSION_SUCCESS_WAIT_SEC_ORDER);
        set_parameter(CountDownType.OrderFinish, parameter);
    }

    /// <summary>
    /// 更新
    /// </summary>
	private void Update ()
    {
        if(!is_pause)
        {
            // A negative current_sec disables counting; the field starts at -1 but Start sets it
            // to 0 and pauses.
            if (0 <= current_sec)
            {
                past_time_sec += Time.deltaTime;

                // Steps only in whole seconds; e.g. a total of 1.3 s gives a step of 1 and leaves
                // 0.3 s.
                if (1.0f <= past_time_sec)
                {
                    // After a long frame, e.g. 2.5 s, the step is 2, so the count can skip values.
                    int decrement = (int)past_time_sec;

                    past_time_sec -= decrement;
                    current_sec -= decrement;

                    set_count_sec(current_sec);

                    // set_count_sec has already clamped the value to 0, paused and hidden the
                    // object, so this notification happens once per countdown.
                    if (current_sec <= 0)
                    {
                        if(is_order)
                        SingletonMonoBehaviour<OrderManager>.Instance.FinishCompleteCountDown();
                        else
                        SingletonMonoBehaviour<MissionManager>.Instance.FinishCountDown();
                    }
                    
                    update_time_ui();
                }
            }

        }
    }

    /// <summary>
    /// 表示の更新
    /// </summary>
    private void update_time_ui()
    {
        //画像に秒を表示
        SingletonMonoBehaviour<UIManager>.Instance.BtlSpriteManager.SetDecimalNumbers(current_sec, array_image_sec);
    }

    /// <summary>
    /// カウントダウンの秒をセットする
    /// </summary>
    /// <param name="_sec"></param>
    private void set_count_sec(int _sec)
    {
        // Any value at or below zero becomes 0, pauses counting and hides the display.
        if(_sec <= 0)
        {
            _sec = 0;
            is_pause = true;
            gobj_count_down.SetActive(false);
        }

        current_sec = _sec;
    }

    /// <summary>
    /// Starts the countdown for a type and sets its text, seconds and visibility. It also marks the
    /// finish as a mission finish.
    /// </summary>
    public void SetCountDownSec(CountDownType _type)
    {
        CountDownParameter parameter = get_parameter(_type);

        // Without a parameter (an unhandled type, or text not loaded yet) the label is cleared and
        // current_sec set to 1; pause and visibility stay as they were.
        if(null == parameter)
        {
            text.text = string.Empty;
            current_sec = 1;
            return;
        }

        text.text = parameter.countDownText;

        current_sec = parameter.countDownSec;

        past_time_sec = 0.0f;
        is_pause = false;
        gobj_count_down.SetActive(true);
        update_time_ui();

        // Reset here, so only SetCountDownSecOrder leaves it true.
        is_order = false;
    }

    public void SetCountDownSecOrder(CountDownType _type)
    {
        SetCountDownSec(_type);

        // Must follow the call above, because SetCountDownSec resets is_order to false.
        is_order = true;
    }

    /// <summary>
    /// カウントダウンを停止する
    /// </summary>
    public void StopCountDown()
    {
        // Ends without notifying any manager, unlike a countdown that runs down to zero.
        past_time_sec = 0;
        current_sec = 0;
        is_pause = true;
        update_time_ui();
        gobj_count_down.SetActive(false);
    }

    /// <summary>
    /// Only the three finish types are stored; any other type is ignored.
    /// </summary>
    private void set_parameter(CountDownType _type, CountDownParameter _parameter)
    {
        switch(_type)
        {
        case CountDownType.MissionFinish:
        case CountDownType.MissionFinishTutorial:
        case CountDownType.OrderFinish:
            array_count_down_parameter[(int)_type] = _parameter;
            break;

        default:
            break;
        }
    }

    /// <summary>
    /// Returns null for any type other than the three finish types, or before the loader has stored
    /// one.
    /// </summary>
    private CountDownParameter get_parameter(CountDownType _type)
    {
        CountDownParameter parameter = null;

        switch(_type)
        {
        case CountDownType.MissionFinish:
        case CountDownType.MissionFinishTutorial:
        case CountDownType.OrderFinish:
            parameter = array_count_down_parameter[(int)_type];

            break;

        default:
            break;
        }

        return parameter;
    }
}
