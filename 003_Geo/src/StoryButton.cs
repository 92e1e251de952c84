/*
 * Wraps one story button GameObject. The constructor finds the text, rank label and new mark
 * children by relative path, and puts the new mark's CanvasGroup into a shared BlinkAlphaAnimation
 * so it blinks with the other buttons. The BlinkAlphaButton's select, play and stop callbacks
 * change the text colour or call the supplied CallbackEvent with storyNo. ChangeButtonData fills
 * the button from a Mission; storyNo is -1 until then and after Init.
 */
using UnityEngine;
using Geo.Common;

public class StoryButton {
    public delegate void CallbackEvent(int _story_no);


    private const string            str_path_rank               = "Rank";
    private const string            str_path_text               = "text";
    private const string str_filter_canvas = "FiterCanvas";
    private const string str_path_filter = "/filter";
    private const string str_path_new_mark = "NewMark";


    private const float START_ALPHA = 0.0f;
    private const float GOAL_ALPHA  = 1.0f;

    /// <summary>
    /// Rank E is treated as not cleared; isClear and SetRank both rely on this.
    /// </summary>
    private Geo.Common.GameParameter.MissionRank clear_lank = Geo.Common.GameParameter.MissionRank.E;

    public GameObject gobjButton = null;
    private GameObject gobj_rank = null;
    private GameObject gobj_new = null;
	private RectTransform rt_root = null;
    /// <summary>
    /// Kept so the new mark's entry in the shared animation stays tied to this button.
    /// </summary>
    private BlinkAlphaAnimationParam<CanvasGroup>   animation_param     = null;
    private UnityEngine.UI.Text          text_story      = null;
    private UnityEngine.UI.Text          text_rank       = null;

    private BlinkAlphaButton  button          = null;
    private Mission                               mission_data    = null;
    private CallbackEvent                   callback_event  = null;
    public  int storyNo { get; private set; }


    // デフォルトカラーはハードコーディング.
    readonly Color outline_color = new Color(0.392156862f, 0.235294118f, 0.117647059f);
    readonly Color enable_color = new Color(0.431372549f, 0.196078431f, 0.039215686f);
    readonly Color disable_color = new Color(1.0f, 1.0f, 1.0f);
    // コンストラクタ.
    public StoryButton(GameObject _game_object, BlinkAlphaAnimation _new_object_animation, CallbackEvent _callback) {
		storyNo = -1;
        gobjButton = _game_object;
		rt_root = gobjButton.GetComponent<RectTransform>();
        button = gobjButton.GetComponent<BlinkAlphaButton>();
        // Passes the select, play and stop handlers to the button; the second slot is left null.
        button.SetCallbackEvent(callback_select_event, null, callback_play_event, callback_stop_event);

        // テキスト.
        GameObject gobj = find_gameobject(str_path_text);
        text_story = gobj.GetComponent<UnityEngine.UI.Text>();
        
        // ランク画像.
        gobj_rank = find_gameobject(str_path_rank);
        gobj = find_gameobject(str_path_rank + "/" + str_path_text);
        text_rank = gobj.GetComponent<UnityEngine.UI.Text>();
        UnityEngine.UI.Outline outline = gobj.GetComponent<UnityEngine.UI.Outline>();
        outline.effectColor = outline_color;

        gobj_new = find_gameobject(str_path_new_mark);
        CanvasGroup group = gobj_new.GetComponent<CanvasGroup>();
        // The new mark fades between alpha 0 and 1 along with the shared animation passed in.
        animation_param = new BlinkAlphaAnimationParam<CanvasGroup>(group, START_ALPHA, GOAL_ALPHA);
        _new_object_animation.AddAnimationParam(animation_param);

        callback_event = _callback;
        clear_lank = Geo.Common.GameParameter.MissionRank.E;
    }

    public bool isClear {
        get {
            return (clear_lank == Geo.Common.GameParameter.MissionRank.E) ? false : true;
        }
    }

    public bool isEnable {
        get { return button.isEnable; }
    }

    public bool isNew {
        // False until ChangeButtonData has set a mission.
        get { return (mission_data != null) ? mission_data.isNew : false; }
    }

	public Vector2 rootPos{
		get{ return rt_root.anchoredPosition; }
	}

	public Vector2 Size{
		get { return rt_root.sizeDelta; }
	}
    public bool isBlackOutDisable {
        // 黒塗り不可.
        get { return (mission_data != null) ? mission_data.isBlackOutDisable : false; }
    }
    // ゲームオブジェクト取得.
    private UnityEngine.GameObject find_gameobject(string _path) {
        // Searches below this button only, with paths such as "Rank/text".
        UnityEngine.Transform gobj = gobjButton.transform.Find(_path);
        if (null == gobj) { }
        return gobj.gameObject;
    }

    public void Init(){
        button.DeselectImmediate();
		storyNo = -1;
    }
 
    // テキスト設定.
    public void SetStoryText(string _str_text) {
        text_story.text = _str_text;
    }

    // ランク設定,
    public void SetRank(GameParameter.MissionRank _rank) {
        clear_lank = _rank;
        // Rank E hides the rank label; any other rank shows its enum name in the colour from
        // ClearRankColor.
        if(clear_lank == GameParameter.MissionRank.E) {
            gobj_rank.SetActive(false);
            return;
        }
        text_rank.color = ClearRankColor.GetColor(clear_lank);
        gobj_rank.SetActive(true);
        text_rank.text = clear_lank.ToString();
    }

    private void callback_play_event() {
        text_story.color = enable_color;
    }
    
    // アニメーション停止時のコールバック.
    private void callback_stop_event() {
        text_story.color = disable_color;
        return;
    }
    
    // ボタンが反応した場合に実行するイベント.
    private void callback_select_event() {
        if (null != callback_event) {
            // The button passes its story number, which is -1 if no data has been set since the
            // last Init.
            callback_event(storyNo);
        }
    }

    public void StopImmediately() {
        // Missions that cannot be blacked out are reset with BlackOutDisableImmediate instead of a
        // plain deselect.
        if(mission_data != null && mission_data.isBlackOutDisable == true)
            button.BlackOutDisableImmediate();
        else
            button.DeselectImmediate();
        return;
    }

    // ボタンのアニメーションストップ.
    public void StopButtonAnimation() {
        button.Stop();
    }

    // ボタンのアニメーション再生.
    public void PlayButtonAnimation() {
        button.Play();
    }

    /// <summary>
    /// Init resets storyNo but not mission_data, so isNew and isBlackOutDisable keep reporting the
    /// last mission until the next call here.
    /// </summary>
    public void ChangeButtonData(Mission _mission_data, int _story_no) {
		mission_data = _mission_data;
		storyNo = _story_no;
        text_story.text = _mission_data.missionName;
        SetRank( _mission_data.clearRank );
        gobj_new.SetActive( _mission_data.isNew );

        return;
    }

    // ボタンのEnable設定.
    public void SetEnable(bool _enable) {
        // The second argument to the button is always false here.
        button.SetEnable(_enable, false);
    }

}
