/*
 * Drives the six category tabs of the equipment screen as one radio button group, each tab paired
 * with the window it opens. InitalizeSetting builds the tab list and a map from button name to
 * category. InitHide resets to the Arms tab and hides the panel, and Show opens the selected
 * window. A tab press goes through callback_event, which updates the mannequin pose, swaps the
 * visible window, resets the item buttons, closes the popup and plays a sound. InitalizeSetting
 * must run first, since the other methods use the list, map and interfaces it sets.
 */
using UnityEngine;
using System.Collections.Generic;
using Geo.Common;

public class EquipCategorySelect : MonoBehaviour
{
	//--------------------------------------------------------------------------
	// Class define.

	[System.Serializable]
	public class AttachButtonWithWindow
	{
		public CommonButton		Button;
		public GameObject		WindowObject;
	}

	/// <summary>
	/// Values double as indices into button_with_windows, so this order must match the order the
	/// tabs are added in InitalizeSetting.
	/// </summary>
	public enum SelectCategory
	{
		Arms = 0,
		Bullet,
		Upgrades,
		PredatorUnits,
		Clothes,
		Accessories,
	}

	//--------------------------------------------------------------------------
	// Field.

	[SerializeField]
	private	RadioCommonButton radio_button;


	[Tooltip("神機")]
	[SerializeField]
	private	AttachButtonWithWindow arms_button_with_window;

	[Tooltip("バレット")]
	[SerializeField]
	private	AttachButtonWithWindow bullets_button_with_window;

	[Tooltip("強化パーツ")]
	[SerializeField]
	private	AttachButtonWithWindow upgrades_button_with_window;

	[Tooltip("制御ユニット")]
	[SerializeField]
	private	AttachButtonWithWindow predator_units_button_with_window;

	[Tooltip("衣装")]
	[SerializeField]
	private	AttachButtonWithWindow clothes_button_with_window;

	[Tooltip("アクセサリー")]
	[SerializeField]
	private	AttachButtonWithWindow accessories_button_with_window;

	private List<AttachButtonWithWindow> button_with_windows;
	private Dictionary<string, SelectCategory> dic_button_name_and_select_category;

	private IEquipPopUp		equip_pop_up;
	private IEquipSelect	equip_select;

	//--------------------------------------------------------------------------
	// Accessor.

	public SelectCategory selectCategory { get; private set; }
	private PlayerController player_ctrl { get { return GameManager.Instance.playerController; } }

    //--------------------------------------------------------------------------
    // 装備系シーンの初期設定.

    // 完全に初回にのみ初期設定
	public void InitalizeSetting( IEquipPopUp _equip_pop_up, IEquipSelect _equip_select )
	{
		equip_pop_up	= _equip_pop_up;
		equip_select	= _equip_select;

		button_with_windows = new List<AttachButtonWithWindow>();
		// Added in SelectCategory order, because index i below is cast straight to a category.
		button_with_windows.Add( arms_button_with_window );
		button_with_windows.Add( bullets_button_with_window );
		button_with_windows.Add( upgrades_button_with_window );
		button_with_windows.Add( predator_units_button_with_window );
		button_with_windows.Add( clothes_button_with_window );
		button_with_windows.Add( accessories_button_with_window );


		CommonButton[] buttons	= new CommonButton[ button_with_windows.Count ];
		dic_button_name_and_select_category = new Dictionary<string, SelectCategory>();

		for( int i=0 ; i<buttons.Length ; ++i )
		{
			buttons[i]	= button_with_windows[i].Button;
			// Dictionary.Add throws on a repeated key, so the six button names must be distinct.
			dic_button_name_and_select_category.Add( buttons[i].name, (SelectCategory)i );
		}

		radio_button.SetRadioButtons( buttons );
		// Tab presses arrive as the pressed button's name.
		radio_button.SetResponce( callback_event );

	}

	public void InitHide()
	{
		selectCategory = SelectCategory.Arms;
		// Resets to Arms both in the field and in the radio group before hiding, so the next Show
		// opens Arms.
		this.radio_button.SelectImmediate( this.button_with_windows[(int)selectCategory].Button.name );

		this.gameObject.SetActive( false );
	}

	public void Show()
	{
		// Only the selected category's window is made active; all the others are hidden.
		for( int i=0 ; i<button_with_windows.Count ; ++i )
		{
			if ( (int)selectCategory == i )
			{
				button_with_windows[i].WindowObject.SetActive( true );
			}
			else
			{
				button_with_windows[i].WindowObject.SetActive( false );
			}
		}

		this.gameObject.SetActive( true );
		SetButtonEnable( true );
		// The mannequin pose is set for the current category each time the panel is shown.
		change_mannequin_state( selectCategory );
	}

	private void callback_event( string _button_name )
	{
		// 変更素材がない場合は何もしない
		if( dic_button_name_and_select_category.ContainsKey( _button_name ) == false )
		{
			// Names not in the map are ignored.
			return;
		}

		var change_category = this.dic_button_name_and_select_category[_button_name];

		// マネキンの状態を更新
		change_mannequin_state( change_category );

		// select still sees the old selectCategory, which it uses to hide the previous window
		// before storing the new one.
		this.select( change_category );

		// ポップアップを閉じる
		this.equip_pop_up.Hide();

		// SE
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE( SoundManager.SE_SYS_PAGE1 );
	}

	private void change_mannequin_state( SelectCategory _category )
	{
		// Arms uses the blade battle idle and Bullet the gun battle idle, both animated; the other
		// four categories use the city idle without animation. The mannequin is made visible in
		// every case.
		bool is_animate = false;
		switch ( _category )
		{
			case SelectCategory.Arms:
			{
				GameManager.Instance.mannequin.SetBattleIdle( GameParameter.ArmsCategory.Blades );
				is_animate = true;
			}
			break;

			case SelectCategory.Bullet:
			{
				GameManager.Instance.mannequin.SetBattleIdle( GameParameter.ArmsCategory.Guns );
				is_animate = true;
			}
			break;

			case SelectCategory.Upgrades:
			case SelectCategory.PredatorUnits:
			case SelectCategory.Clothes:
			case SelectCategory.Accessories:
			{
				this.change_category_play_mannequin_state();
				is_animate = false;
			}
			break;

            default:
            {
                return;
            }
		}

		GameManager.Instance.mannequin.SetVisible( true, is_animate );
	}

    /// <summary>
    /// 各カテゴリ選択時のマネキンのステート変更.
    /// </summary>
    private void change_category_play_mannequin_state()
    {
        GameManager.Instance.mannequin.SetIdleMotionCity();
    }

	private void select( SelectCategory _category )
	{
		// Choosing the same tab again hides its window and shows it again, so it ends active.
		this.button_with_windows[(int)this.selectCategory].WindowObject.SetActive( false );
		this.button_with_windows[(int)_category].WindowObject.SetActive( true );

		// Item buttons are reset to the non-selected state on every category change.
		equip_select.SetButtonNonSelectState();

		this.selectCategory = _category;
	}

	public void SetButtonEnable( bool _enable )
	{
		radio_button.SetEnable( _enable );
	}
}
