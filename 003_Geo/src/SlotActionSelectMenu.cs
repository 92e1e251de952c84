/*
 * Builds the slot action selection screen: a background line that keeps fading in and out, and one
 * list per page type whose buttons are filled with action icon parameters. SlotActionSelectMenu
 * finds the three lists and the background line through the config menu manager, and its Update
 * must be called each frame for the background to animate. SetPage shows a page and AllPageHide
 * hides all of them. In the blade list, button callbacks arrive with the button's name, which is
 * looked up in a dictionary to reach its slot object; a selected slot's icon parameter is handed
 * back to the config menu manager.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.Events;
using UnityEngine.UI;

#region	"背景"
/// <summary>
/// 展開背景クラス
/// </summary>
public class BgLineAnimation
{
	private const float ANIMATION_TIME = 0.5f;

	//=========================================================================

	#region	"コンストラクタ"
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public BgLineAnimation( GameObject _gobj_bg_line)
	{
        this.animation_controller	= _gobj_bg_line.GetComponentWithAdd< UIAnimationController >();
		this.image_bg_line			= _gobj_bg_line.GetComponent< Image >();
		// The line starts fully transparent with is_show_animation true, so the first animation
		// fades it in.
		this.image_bg_line.color	= COLOR_HIDE_BG_LINE;
		this.is_show_animation		= true;
	}
	#endregion

	#region	"メンバー変数"
	/// <summary>
	/// 背景アニメーションの制御
	/// </summary>
	private UIAnimationController	animation_controller;

	/// <summary>
	/// 背景展開アニメーション終了時に使用するイメージ
	/// </summary>
	private Image		image_bg_line;

	/// <summary>
	/// 表示 or 非表示判定
	/// </summary>
	private bool		is_show_animation;
	#endregion

	#region	"定数"
	/// <summary>
	/// 表示状態であるカラー
	/// </summary>
	private readonly Color32 COLOR_SHOW_BG_LINE = new Color32( 0xff, 0xDC, 0x19, 0xff );

	/// <summary>
	/// 非表示状態であるカラー
	/// </summary>
	private readonly Color32 COLOR_HIDE_BG_LINE = new Color32( 0xff, 0xDC, 0x19, 0x00 );
	#endregion

	#region	"ヘルパー関数"
	/// <summary>
	/// Update関数相当
	/// </summary>
	public void Update()
	{
		// A new tween starts only after the controller reports is_end, so the line alternates
		// between opaque and transparent every 0.5 seconds for as long as Update is called.
		if( ! this.animation_controller.is_end ){ return; }
		this.run_bg_animation();
	}

	/// <summary>
	/// 背景エフェクトを実行
	/// </summary>
	private void run_bg_animation()
	{
		ParamUIAnimation animation_parameter = new ParamUIAnimation();
		animation_parameter.SetAnimationTime( ANIMATION_TIME );
        // The tween starts from the current colour, so it carries on from wherever the previous
        // one stopped.
        Color32 current_color = this.image_bg_line.color;
        Color32 target_color;
		if( this.is_show_animation  ){ target_color = this.COLOR_SHOW_BG_LINE; }
		else						 { target_color = this.COLOR_HIDE_BG_LINE; }
		animation_parameter.SetColorAnimation(
				current_color,
				target_color,
				InterpolationType.LINEAR );

		this.animation_controller.RunAnimation( animation_parameter );
		// Flipped after the tween starts, so the next run goes the other way.
		is_show_animation = ! is_show_animation;
	}
	#endregion

}
#endregion	"背景"


public class SlotActionSelectMenu
{
    private const string PATH_BG_LINE = "SlotItemSelect/bg_line";

    #region	"コンストラクタ"
    public SlotActionSelectMenu()
    {
        blades_action_list = new SlotBladesActionList();
        guns_action_list = new SlotGunsActionList();
        city_action_list = new SlotCityActionList();

        // Objects are found through the config menu manager, so that manager must exist before
        // this constructor runs.
        GameObject bg_line_object = SingletonMonoBehaviour<SlotConfigMenuManager>.Instance.FindChildObject( PATH_BG_LINE );
        this.animation_bg = new BgLineAnimation( bg_line_object );
    }
    #endregion

    #region	"メンバー変数"
    private SlotBladesActionList blades_action_list;
	private SlotGunsActionList guns_action_list;
	private SlotCityActionList city_action_list;
	private BgLineAnimation animation_bg;
	#endregion

	#region	"ヘルパー関数"
	public void				Update()
	{
		animation_bg.Update();
	}

	public void SetPage( UIBtlSpritesManager.PageType _page_type )
	{
		// Shows one page's list and hides none, so AllPageHide must run first if only that page
		// should be visible. Unknown page types change nothing.
		switch ( _page_type )
		{
		case UIBtlSpritesManager.PageType.BLADE:
			blades_action_list.SetActive( true );
			break;

		case UIBtlSpritesManager.PageType.GUN:
			guns_action_list.SetActive( true );
			break;

		case UIBtlSpritesManager.PageType.CITY:
			city_action_list.SetActive( true );
			break;

		default:
			return;
		}
	}

	public void			AllPageHide()
	{
		blades_action_list.SetActive( false );
		guns_action_list.SetActive( false );
		city_action_list.SetActive( false );
	}
	#endregion	"ヘルパー関数"
}




public class SlotBladesActionList
{
    private const string PATH_ROOT = "SlotItemSelect/BladesActionList";
    private const string NAME_LIST_OBJECT = "BladesActionListButton_";
    private const int MAX_LIST_OBJECT = 6;

    #region	"コンストラクタ"
    /// <summary>
    /// コンストラクタ
    /// </summary>
    public SlotBladesActionList()
    {
        this.game_object = SingletonMonoBehaviour<SlotConfigMenuManager>.Instance.FindChildObject( PATH_ROOT );
        this.dic_slot_object = new Dictionary<string, SlotListObject>();
        // Six buttons named with this prefix and suffixes 0 to 5 are expected under the root. The
        // same names are the dictionary keys that the radio-button callbacks look up.
        for( int i = 0; i < MAX_LIST_OBJECT; i++ )
        {
            GameObject child_object = this.find_child_object( NAME_LIST_OBJECT + i );
            SlotListObject slt_obj = new SlotListObject( child_object );
            this.dic_slot_object.Add( NAME_LIST_OBJECT + i, slt_obj );
        }
        // Press, release and select events all arrive with the button's name.
        this.radio_button = game_object.GetComponent<RadioBlinkAlphaButton>();
        this.radio_button.SetCallbackEvent( CallbackButtonType.Play, this.on_button_play_event );
        this.radio_button.SetCallbackEvent( CallbackButtonType.Stop, this.on_button_stop_event );
        this.radio_button.SetCallbackEvent( CallbackButtonType.Select, this.on_button_select_event );
    }
    #endregion

    #region	"メンバー変数"
    private GameObject game_object;
    private RadioBlinkAlphaButton radio_button;
    private Dictionary<string, SlotListObject> dic_slot_object;
    #endregion	"メンバー変数"

    #region	"ヘルパー関数"
    /// <summary>
    /// 指定ストリングから末端座標のオブジェクトを返す
    /// </summary>
    private GameObject find_child_object( string _path )
    {
        Transform obj_transform = game_object.transform.Find( _path );
        if( null == obj_transform ){ return null; }
        return obj_transform.gameObject;
    }

    /// <summary>
    /// 有効状態を設定するbool
    /// </summary>
    public void SetActive( bool _active )
    {
        this.game_object.SetActive( _active );
        // Icon parameters are rebuilt each time the list is shown, and the selection is cleared
        // both when showing and when hiding.
        if( _active )
        {
            this.set_parameter();
        }

        radio_button.DeselectImmediateAll();
    }

    /// <summary>
    /// リスト情報を設定
    /// </summary>
    private void set_parameter()
    {
        for (int i = 0; i < MAX_LIST_OBJECT; i++)
        {
            ActionButtons.ACTION_BUTTONS action_button;
            // The index is also the suffix of the button's dictionary key, so the action chosen
            // for index i goes to button i.
            switch( i )
            {
                case 0: action_button = ActionButtons.ACTION_BUTTONS.SlashHCharge; break;
                case 1: action_button = ActionButtons.ACTION_BUTTONS.SlashVEat; break;
                case 2: action_button = ActionButtons.ACTION_BUTTONS.BladeUnique; break;
                case 3: action_button = ActionButtons.ACTION_BUTTONS.Guard; break;
                case 4: action_button = ActionButtons.ACTION_BUTTONS.Dodge; break;
                case 5: action_button = ActionButtons.ACTION_BUTTONS.Jump; break;
                default: continue;
            }
			var parameter = SlotIconParameter.CreateForAction(action_button,
								UIBtlSpritesManager.ACTION_BUTTONS2ActionType(action_button),
								UIBtlSpritesManager.PageType.BLADE);

            SlotListObject slt_obj = this.dic_slot_object[NAME_LIST_OBJECT + i];
            slt_obj.SetIconParameter( parameter );

        }


    }

    /// <summary>
    /// ボタンを押したとき
    /// </summary>
    private void on_button_play_event( string _button_name )
    {
        SlotListObject slt_obj = null;
        // Names that are not in the dictionary are ignored.
        if (!this.dic_slot_object.TryGetValue(_button_name, out slt_obj))
        {
            return;
        }

        // The text colour is switched on while the button is held, and on_button_stop_event
        // switches it back.
        slt_obj.ColorChangeText( true );
    }
    /// <summary>
    /// ボタンを離したとき
    /// </summary>
    private void on_button_stop_event( string _button_name )
    {
        SlotListObject slt_obj = null;
        if (!this.dic_slot_object.TryGetValue(_button_name, out slt_obj))
        {
            return;
        }

        slt_obj.ColorChangeText( false );

    }
    /// <summary>
    /// ボタンを押し終わったとき
    /// </summary>
    private void on_button_select_event( string _button_name )
    {
        SlotListObject slt_obj = null;
        if (!this.dic_slot_object.TryGetValue(_button_name, out slt_obj))
        {
            return;
        }

        // The chosen slot's icon parameter goes to the config menu manager before the confirm
        // sound plays.
        SingletonMonoBehaviour<SlotConfigMenuManager>.Instance.SelectActionList( slt_obj.slotIconParameter );

        // SEを出力
        SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE( SoundManager.SE_SYS_ENTER1 );
    }
    #endregion	"ヘルパー関数"
}
