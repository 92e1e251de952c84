/*
 * Holds the parts of the item belt UI. ItemBeltPrefab owns a fixed pool of ItemBeltIcon slots that
 * ItemReuseScroll reuses: the scroll calls on_scroll_update to copy one entry of the current list
 * into one pool slot. An icon press goes from ItemBeltIcon to ItemBeltPrefab.on_select_item, which
 * drops it while scrolling, and then to the callback given to Initialize. Each frame, Update turns
 * the icon buttons off or on when scrolling starts or stops, and advances ItemBeltAnimation, a
 * two-leg slide driven by the shared UIAnimationController.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ItemBeltボタン１つ１つのデータ
/// </summary>
[Serializable]
public class ItemBeltIcon
{
    /// <summary>
    /// Counts above this are shown as this number followed by the plus symbol text.
    /// </summary>
    private const int MAX_HAS_DETAIL_NUM = 99;
    /// <summary>
    /// Names whose preferred width reaches this are squeezed horizontally to fit.
    /// </summary>
    private const float MAX_NAME_WIDTH = 108f;


    [SerializeField]
    ItemIcon item_icon;


    [SerializeField]
    Text text_item_name;


    [SerializeField]
    Text text_item_value;


    [SerializeField]
    Text text_item_value_plus;


    [SerializeField]
    CommonButton common_button;


    /// <summary>
    /// アクセスできるItemMasterID
    /// </summary>
    int item_master_id;


    /// <summary>
    /// アイテム使用時のコールバック
    /// </summary>
    System.Action<int> on_select_item;

    #region public method

    public void Initialize( System.Action<int> _on_select_item )
    {
        // Buttons start out responsive. The callback is read only when a press arrives.
        SetButtonEnable(true);
        on_select_item = _on_select_item;
    }


    /// <summary>
    /// ボタンの状態を変更する。
    /// </summary>
    public void SetButtonEnable(bool _is_active)
    {
        // ボタン挙動を変更
        if (_is_active)
        {
            common_button.SetResponse(this.on_button_event);
        }
        else
        {
            // Used while the belt scrolls. ItemBeltPrefab.Update makes the buttons respond again
            // once scrolling stops.
            common_button.SetNonResponse();
        }
    }

    /// <summary>
    /// Sends the slot's current master ID, which changes each time the scroll reuses this slot for
    /// another entry.
    /// </summary>
    void on_button_event()
    {
        // ボタンスクロール中にもコールバックが来るので戻す
        common_button.SetResponse(this.on_button_event);

        if (null != on_select_item)
        {
            on_select_item(this.item_master_id);
        }
    }


    public void SetIconParam( int _item_master_id, ItemIconParam _param, string _item_name, int _item_value )
    {
        this.item_master_id = _item_master_id;
        this.item_icon.SetIcon(_param);
        this.text_item_name.text = _item_name;

        float scale_value = 1f;
        float pref_width = this.text_item_name.preferredWidth;
        // e.g. a preferred width of 144 gives an x scale of 108 / 144 = 0.75, while a name 80 wide
        // keeps scale 1. Only x is scaled.
        if( pref_width >= MAX_NAME_WIDTH && pref_width > 0f )
        {
            scale_value = MAX_NAME_WIDTH / pref_width;
        }
        
        // Set on every call, because a reused slot may still hold the scale used for a longer
        // name.
        this.text_item_name.transform.localScale = new Vector3( scale_value, 1f, 1f );

        // e.g. a count of 150 shows 99 with the plus text visible, and a count of 42 shows 42 with
        // the plus text hidden.
        if ( _item_value > MAX_HAS_DETAIL_NUM)
        {
            this.text_item_value_plus.gameObject.SetActive(true);
            this.text_item_value.text = MAX_HAS_DETAIL_NUM.ToString();
            this.text_item_value_plus.text = Singleton<TextDataManager>.Instance.GetSymbolText(WordsAndText.SymbolTextID.Plus);
        }
        else
        {
            this.text_item_value_plus.gameObject.SetActive(false);
            this.text_item_value.text      = _item_value.ToString();
        }
    }

    #endregion

}

/// <summary>
/// StartAnimation moves the belt from y -80 past the goal to y 110 in 0.3 s. Once that finishes,
/// UpdateAnimation settles it back to y 88 in 0.05 s and returns to Idle. UpdateAnimation must be
/// called every frame for the second leg to start.
/// </summary>
public class ItemBeltAnimation
{
    private enum AnimationState
    {
        Idle,                   //アニメーションしていない状態
        ToOverRun,              //オーバーランさせる位置へ
        ToGoalPos,              //最終的な位置へ
    }


    Vector2 POS_START = new Vector2(-46f, -80f);
    Vector2 POS_OVERRUN = new Vector2(-46f, 110f);
    float ANIM_TIME_OVERRUN = 0.3f;
    Vector2 POS_GOAL = new Vector2(-46f, 88f);
    float ANIM_TIME_GOAL = 0.05f;

    UIAnimationController animation_controller;

    AnimationState current_state;

    public ItemBeltAnimation( UIAnimationController _animation_controller )
    {
        this.animation_controller = _animation_controller;
    }


    #region public method

    public void StartAnimation()
    {
        ParamUIAnimation param = new ParamUIAnimation();
        param.SetAnimationTime(ANIM_TIME_OVERRUN);
        param.SetTranslateAnimation(POS_START, POS_OVERRUN, InterpolationType.LINEAR);
        this.animation_controller.RunAnimation(param);
        this.current_state = AnimationState.ToOverRun;
    }

    public void UpdateAnimation()
    {
        switch( this.current_state )
        {
            case AnimationState.Idle:
                break;
            case AnimationState.ToOverRun:
                // Polls the controller's is_end, so the next leg starts only after the
                // controller's own Update has finished the current one.
                if( this.animation_controller.is_end )
                {
                    ParamUIAnimation param = new ParamUIAnimation();
                    param.SetAnimationTime(ANIM_TIME_GOAL);
                    param.SetTranslateAnimation(POS_OVERRUN, POS_GOAL, InterpolationType.LINEAR);
                    this.animation_controller.RunAnimation(param);
                    this.current_state = AnimationState.ToGoalPos;
                }
                break;
            case AnimationState.ToGoalPos:
                if( this.animation_controller.is_end )
                {
                    this.current_state = AnimationState.Idle;
                }
                break;
            default:
                break;
        }


    }
    #endregion
}

/// <summary>
/// ItemBelt表示ユニット
/// </summary>
public class ItemBeltPrefab : MonoBehaviour
{
    /// <summary>
    /// 表示を切り替えるルートオブジェクト
    /// </summary>
    [SerializeField]
    GameObject root_object;


    /// <summary>
    /// Iconを登録してスクロールをやってくれる
    /// </summary>
    [SerializeField]
    ItemReuseScroll scroll;


    /// <summary>
    /// Scrollで流用する登録Iconパラメータ
    /// </summary>
    [SerializeField]
    ItemBeltIcon[] a_item_icon;


    /// <summary>
    /// Scrollで表示するアイテム
    /// </summary>
    List<ItemBeltIconParam> a_icon_param;


    /// <summary>
    /// カメラ操作を抑制するコリジョン
    /// </summary>
    [SerializeField]
    public RectTransform cameraStopper;


    /// <summary>
    /// Scroll state from the previous frame. Update compares it with isScrollMove to notice when
    /// scrolling starts or stops.
    /// </summary>
    bool is_last_scroll_move;


    /// <summary>
    /// コールバック登録
    /// </summary>
    System.Action<int> register_callback;

    [SerializeField]
    UIAnimationController animation_controller;


    /// <summary>
    /// Beltの表示アニメーション
    /// </summary>
    ItemBeltAnimation item_belt_animation;


    #region public method
    /// <summary>
    /// Showing restarts the slide from its start position. Hiding only deactivates root_object.
    /// </summary>
    public void SetVisible( bool _is_visible )
    {
        if( _is_visible )
        {
            root_object.SetActive( true );

            // 開始Animationを実行
            this.item_belt_animation.StartAnimation();
        }
        else
        {
            root_object.SetActive( false );
        }
    }

    /// <summary>
    /// コンポーネントの初期化を行います。
    /// </summary>
    public void Initialize( System.Action<int> _on_select_item )
    {
        // Registered before any data arrives. The size starts at 0, so nothing is drawn until
        // SetBeltItem.
        scroll.RegisterEvent(this.on_scroll_update);
        scroll.SetDataSize(0);

        this.register_callback = _on_select_item;

        for (int i = 0; i < a_item_icon.Length; i++)
        {
            var item_icon = a_item_icon[i];
            // Each pooled icon reports to on_select_item here rather than straight to the caller,
            // so presses made during scrolling can be dropped.
            item_icon.Initialize(on_select_item);
        }

        // Created last. Update skips the animation until this exists.
        this.item_belt_animation = new ItemBeltAnimation(this.animation_controller);
    }


    void on_select_item(int _item_master_id)
    {
        if ( scroll.isScrollMove )
        { // スクロール中はイベントを送らない
            return;
        }

        if (null != this.register_callback)
        {
            this.register_callback(_item_master_id);
        }
    }


    /// <summary>
    /// A null list only sets the size to 0 and leaves the previous a_icon_param in place. Otherwise
    /// the list reference is stored and the scroll redraws from it.
    /// </summary>
    public void SetBeltItem( List<ItemBeltIconParam> _a_param )
    {
        if ( null == _a_param )
        {
            scroll.SetDataSize(0);
            return;
        }

        this.a_icon_param = _a_param;

        scroll.SetDataSize( _a_param.Count );
        scroll.Refresh();
    }
    #endregion

	/// <summary>
	/// Copies entry _data_number of the stored list into pool slot _array_index. This also changes
	/// which master ID that slot's button reports.
	/// </summary>
	void on_scroll_update( int _data_number, int _array_index )
	{
        if ( _array_index < 0 || a_item_icon.Length <= _array_index )
        { // 不正な配列インデックスをリクエストされた場合
            return;
        }

        if ( _data_number < 0 || a_icon_param.Count <= _data_number )
        { // 不正なデータナンバをリクエストされた場合
            return;
        }

        var param = a_icon_param[_data_number];

        var item_icon = a_item_icon[_array_index];
        item_icon.SetIconParam( param.itemMasterId, param.iconParam, param.itemName, param.itemValue );
	}


    /// <summary>
    /// スクロール状態とアニメーションの更新を行う
    /// </summary>
    void Update()
    {

        // Runs only on the frame when scrolling starts or stops. Because the two values differ
        // here, flipping the flag matches it to isScrollMove, e.g. when scrolling starts, the flag
        // goes from false to true and every button stops responding.
        if ( this.is_last_scroll_move != this.scroll.isScrollMove )
        { // 移動の有無によってボタンのアクティブを変更する
            this.is_last_scroll_move = ! this.is_last_scroll_move;

            for (int i = 0; i < this.a_item_icon.Length; i++)
            {
                var item_icon = this.a_item_icon[i];
                item_icon.SetButtonEnable( ! this.is_last_scroll_move );
            }
        }

        if( null != this.item_belt_animation )
        {
            this.item_belt_animation.UpdateAnimation();
        }
    }

}
