/*
 * Shows a scrolling list of equip skills with a check mark per row and lets the user check up to
 * four of them, exposing the checked positions through arrayCheckIndex. The constructor locates
 * the scroll view, scroll bar, radio button and message text under the root and maps each reusable
 * row object by name to a row wrapper. The scroll view calls on_scroll_update_event to bind an
 * array index to a row, and the radio button calls on_radio_button_event to toggle that index.
 * SetArmsSkillList supplies the data; it resets the checks and prechecks the first four skills.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class ForgeSelectArmsSkill
{
	private const string PATH_MASK = "Mask";
	private const string PATH_SCROLL_VIEW = "/ScrollView";
	private const string PATH_SCROLL_BAR = "ScrollBar";
	private const string PATH_TEXT_MESSAGE = "text_message";
	
	/// <summary>
	/// Rows are reused while scrolling, so dataNumber records which array index a row shows right
	/// now; toggles go by that index, not by the row.
	/// </summary>
	private class UIArmsSkillAndCheckMark : UIArmsSkill
	{
		private const string PATH_CHECK_IMAGE = "/image";
		private GameObject gobj_check;
		
		public UIArmsSkillAndCheckMark( GameObject _gobj_root ) : base( _gobj_root )
		{ gobj_check = FindChildObject(_gobj_root.name + PATH_CHECK_IMAGE); }
		public bool isVisible{ get { return gobj_check.activeSelf; } }
		public int armsSkillID{ get; private set; }
		public int dataNumber{ get; private set; }
		public void SetParameter( int _id, int _data_number, bool _visible_check )
		{
			armsSkillID = _id;
			dataNumber = _data_number;
			gobj_check.SetActive( _visible_check );
		}
		
		public void SetVisibleCheck( bool _visible ){ gobj_check.SetActive(_visible); }
	}
	
	private int MAX_CHECK_COUNT = 4;
	
	private GameObject gobj_root;
	private Dictionary<string, UIArmsSkillAndCheckMark> dic_arms_skill_check;
	private EquipSkill[] array_arms_skill;
	/// <summary>
	/// Holds array indices in the order they were checked, not skill IDs, so a check follows the
	/// data when rows are rebound.
	/// </summary>
	private List<int> list_check_data_index = new List<int>();
	
	private readonly int scrollbar_show_button_count;
	private ItemReuseScroll item_scroll;
	private ItemReuseScrollBar scroll_bar;
	private RadioCommonButton radio_button;
	private Text text_message;
	
	public ForgeSelectArmsSkill( GameObject _gobj_root, int _scroll_bar_show_count )
	{
		gobj_root = _gobj_root;
		scrollbar_show_button_count = _scroll_bar_show_count;
		
		GameObject gobj = FindChildObject(PATH_MASK + PATH_SCROLL_VIEW);
		if( null == gobj )
		{
			DebugUtil.Assert(null != gobj, "Not Found \"{0}\"", gobj_root.name + PATH_MASK + PATH_SCROLL_VIEW);
		}
		item_scroll = gobj.GetComponent<ItemReuseScroll>();
		item_scroll.RegisterEvent( on_scroll_update_event );
		
		GameObject gobj_scrollbar = FindChildObject( PATH_SCROLL_BAR );
		if( null == gobj_scrollbar )
		{
			DebugUtil.Assert(null != gobj_scrollbar, "Not Found \"{0}\"", gobj_root.name + PATH_SCROLL_BAR);
		}
		scroll_bar = gobj_scrollbar.GetComponent<ItemReuseScrollBar>();
		
		// Must follow the item_scroll assignment, since it reads the scroll view's row objects.
		find_button();
		radio_button = gobj.GetComponent<RadioCommonButton>();
		if( null != radio_button ) radio_button.SetResponce( on_radio_button_event );
		
		GameObject gobj_message = FindChildObject( PATH_TEXT_MESSAGE );
		text_message = gobj_message.GetComponent<Text>();
		
		list_check_data_index = new List<int>();
	}
	
	/// <summary>選択したスキルリスト</summary>
	public int[] arrayCheckIndex{ get{ return list_check_data_index.ToArray(); } }
	
	#region PrivateMethod
	private GameObject FindChildObject( string _path_from_root )
	{
		Transform target = gobj_root.transform.Find( _path_from_root );
		if( null == target ) return null;
		return target.gameObject;
	}
	
	private void find_button()
	{
		dic_arms_skill_check = new Dictionary<string, UIArmsSkillAndCheckMark>();
		GameObject[] array_gobj = item_scroll.arrayItemObjects;
		if( array_gobj == null ) return;
		for( int i = 0; i < array_gobj.Length; i++ )
		{
			GameObject gobj = array_gobj[i];
			UIArmsSkillAndCheckMark target = new UIArmsSkillAndCheckMark( gobj );
			// Dictionary.Add throws on a duplicate key, so every row object needs a distinct name.
			dic_arms_skill_check.Add( gobj.name, target );
		}
	}
	
	private void on_scroll_update_event( int _data_num, string _button_name )
	{
		if( array_arms_skill == null ) return;
		if( _data_num >= array_arms_skill.Length ) return;
		UIArmsSkillAndCheckMark ui_skill = null;
		if( !dic_arms_skill_check.TryGetValue( _button_name, out ui_skill ) ) return;
		EquipSkill skill = array_arms_skill[_data_num];
		ui_skill.ChangeSkill( skill.skillData );
		// The check mark is recomputed from the list on each rebind, e.g. a row moved from index 5
		// to index 1 shows the mark if 1 was checked.
		ui_skill.SetParameter( skill.skillData.Id, _data_num, list_check_data_index.Contains(_data_num) );
	}
	private void on_radio_button_event( string _button_name )
	{
		UIArmsSkillAndCheckMark ui_skill = null;
		if( !dic_arms_skill_check.TryGetValue( _button_name, out ui_skill ) ) return;
		if( !list_check_data_index.Contains(ui_skill.dataNumber) )
		{
			// Example: with 0,1,2,3 checked, tapping index 6 returns here with no sound;
			// unchecking 2 first leaves 0,1,3, and a later tap on 6 gives 0,1,3,6.
			if( list_check_data_index.Count >= MAX_CHECK_COUNT ) return;
			list_check_data_index.Add( ui_skill.dataNumber );
			ui_skill.SetVisibleCheck( true );
		}
		else
		{
			list_check_data_index.Remove( ui_skill.dataNumber );
			ui_skill.SetVisibleCheck( false );
		}
		radio_button.DeselectImmediate( _button_name );
		SoundManager.Instance.PlayOneShotSE( SoundManager.SE_SYS_ENTER1 );
	}
	#endregion
	
	/// <summary>スキルを表示</summary>
	/// <param name="_array_arms_skill"></param>
	public void SetArmsSkillList( EquipSkill[] _array_arms_skill )
	{
		array_arms_skill = _array_arms_skill;
		// Clearing first means indices from a previous list never carry over, including when the
		// new list is empty.
		list_check_data_index.Clear();
		SetVisible( true );
		
		if( array_arms_skill == null || (array_arms_skill != null && array_arms_skill.Length <= 0) )
		{
			set_none_data();
			return;
		}
		
		// Prechecks the first min(Length, 4) indices: six skills give 0 to 3, two give 0 and 1.
		for( int i = 0; i < array_arms_skill.Length; i++ )
		{
			if( i >= MAX_CHECK_COUNT ) break;
			list_check_data_index.Add( i );
		}
		
		text_message.gameObject.SetActive( false );
		item_scroll.SetDataSize( array_arms_skill.Length );
		item_scroll.ForceDataSelect(0);
		// The bar appears only when the list outgrows the constructor's count: with a count of 5,
		// six skills show it and five do not.
		bool is_scrollbar = array_arms_skill.Length > scrollbar_show_button_count ? true : false;
		scroll_bar.SetVisible( is_scrollbar );
		
		// The handler is registered again each time a list is set, not only in the constructor.
		radio_button.SetResponce( on_radio_button_event );
	}
	
	private void set_none_data()
	{
		// With the array null, later scroll updates return early and no rows are bound.
		array_arms_skill = null;
		item_scroll.SetDataSize( 0 );
		item_scroll.ForceDataSelect(0);
		scroll_bar.SetVisible( false );
		text_message.gameObject.SetActive( true );
		text_message.text = Singleton<TextDataManager>.Instance.GetMenuTextData( WordsAndText.MenuTextID.HasNotArmsSkill );
	}
	
	public void SetVisible( bool _visible ){ gobj_root.SetActive( _visible ); }
	
	public void SetButtonEnable( bool _enable )
	{
		if( null != radio_button ) radio_button.SetEnable( _enable );
	}
	
}
