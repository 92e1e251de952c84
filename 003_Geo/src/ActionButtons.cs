/*
 * Maps each on-screen skill button to an action for three pages (blade, gun, city) and draws the
 * skill panels from those maps. Three dictionaries keyed by button hold the current mapping. They
 * start from fixed defaults, can be reloaded from saved slots, and are edited in place by the
 * Switch methods as game state changes. SetPanels reads one dictionary, enables that page's panels
 * and picks an icon for each action. It also records the shown page on
 * UIBtlSkillPanels.spritePageType, which later redraws read to decide whether the visible page
 * needs refreshing. GetActionButton and GetSkillButton give forward and reverse lookups over the
 * same tables.
 */
using System.Collections.Generic;

public class ActionButtons {
	/// <summary>
	/// Actions a button can be bound to. Numbering runs 0 to 8 for SlashVEat through Aim, then
	/// jumps to 15 for Emotion1 and continues up to 26 for Gather. The values 9 to 14 name no
	/// member, and None is -1, which GetActionButton returns when nothing matches.
	/// </summary>
	public enum ACTION_BUTTONS
	{
		SlashVEat,
		SlashHCharge,
		BladeUnique,
		Guard,

		ShotNormalMain,
		ShotNormalSub,
		ShotAragami,
		GunUnique,
		Aim,

		Emotion1 = 15,
		Emotion2,
		Emotion3,
		Emotion4,
		TalkOff,
		TalkOn,

		Jump,
		Dodge,
		Change,
		ChangeItem,
		LinkAid,
		Gather,

		None = -1
	}

	/// <summary>
	/// Equality comparer for button keys: compares with == and hashes by the key's integer value,
	/// so all three tables hash buttons by their numeric value.
	/// </summary>
	public class DicSkillCompare : System.Collections.Generic.IEqualityComparer<UIBtlSpritesManager.Skill>
	{
		#region IEqualityComparer メンバ

		public bool Equals( UIBtlSpritesManager.Skill _a, UIBtlSpritesManager.Skill _b )
		{
			return ( _a == _b );
		}

		public int GetHashCode( UIBtlSpritesManager.Skill _type )
		{
			return (int)_type;
		}

		#endregion
	}

	/// <summary>
	/// Same scheme for ACTION_BUTTONS; the tables in this class key on buttons and do not use it.
	/// </summary>
	public class DicActionButtonCompare : System.Collections.Generic.IEqualityComparer<ACTION_BUTTONS>
	{
		#region IEqualityComparer メンバ

		public bool Equals( ACTION_BUTTONS _a, ACTION_BUTTONS _b )
		{
			return ( _a == _b );
		}

		public int GetHashCode( ACTION_BUTTONS _type )
		{
			return (int)_type;
		}

		#endregion
	}

	/// <summary>
	/// Current button-to-action map for the blade page; replaced wholesale by init_tabele_blade or
	/// SetSlotCurrent and edited in place by the LinkAid and Gather switches.
	/// </summary>
	System.Collections.Generic.Dictionary<UIBtlSpritesManager.Skill,ACTION_BUTTONS> buttons_table_blade;
	/// <summary>
	/// Gun page map; also rewritten by set_gun_icon_param and SwitchSkillPanelSubBullet, and the
	/// only table whose entries are pushed to UIBtlSkillPanels.InitGunParam.
	/// </summary>
	System.Collections.Generic.Dictionary<UIBtlSpritesManager.Skill,ACTION_BUTTONS> buttons_table_gun;
	/// <summary>
	/// City page map; built only by init_tabele_city and changed only by SwitchSkillPanelTalk, so
	/// SetSlotCurrent and SetSlotDefault leave it as it is.
	/// </summary>
	System.Collections.Generic.Dictionary<UIBtlSpritesManager.Skill,ACTION_BUTTONS> buttons_table_city;

	/// <summary>
	/// Builds all three default tables. GetSkillButton and the Switch methods enumerate the tables
	/// without a null check, so they rely on this.
	/// </summary>
	public ActionButtons()
	{
		init_tabele_blade();
		init_tabele_gun();
		init_tabele_city();
	}

	/// <summary>
	/// Chains to the parameterless constructor, so the result holds the same default tables.
	/// </summary>
	public ActionButtons( UIBtlSpritesManager.Skill[] _b_butttons , UIBtlSpritesManager.Skill[] _g_butttons ) : this() {
	}

	void init_tabele_blade()
	{
		// Each default table binds the same eight buttons (SMALL1 to SMALL5, LARGE, PAGE, ITEM);
		// Add throws on a repeated key, so each button can appear only once.
		var _result = new System.Collections.Generic.Dictionary<UIBtlSpritesManager.Skill,ACTION_BUTTONS>(new DicSkillCompare());
		_result.Add(UIBtlSpritesManager.Skill.BTN_SMALL1,ACTION_BUTTONS.Guard);		//ガード
		_result.Add(UIBtlSpritesManager.Skill.BTN_SMALL2,ACTION_BUTTONS.BladeUnique);	//固有技
		_result.Add(UIBtlSpritesManager.Skill.BTN_SMALL3,ACTION_BUTTONS.SlashVEat);		//Vスラ
		_result.Add(UIBtlSpritesManager.Skill.BTN_SMALL4,ACTION_BUTTONS.Dodge);		//回避
		_result.Add(UIBtlSpritesManager.Skill.BTN_SMALL5,ACTION_BUTTONS.Jump);			//ジャンプ
		_result.Add(UIBtlSpritesManager.Skill.BTN_LARGE,ACTION_BUTTONS.SlashHCharge);	//Hスラ
		_result.Add(UIBtlSpritesManager.Skill.BTN_PAGE,ACTION_BUTTONS.Change);			//切り替え
		_result.Add(UIBtlSpritesManager.Skill.BTN_ITEM,ACTION_BUTTONS.ChangeItem);		//アイテム
		buttons_table_blade = _result;
	}

	/// <summary>
	/// Differs from blade on SMALL1 to SMALL3 and LARGE; SMALL3 holds ShotNormalSub, which
	/// set_gun_icon_param may turn into ShotAragami.
	/// </summary>
	void init_tabele_gun() {
		var _result = new System.Collections.Generic.Dictionary<UIBtlSpritesManager.Skill,ACTION_BUTTONS>(new DicSkillCompare());
		_result.Add(UIBtlSpritesManager.Skill.BTN_SMALL1,ACTION_BUTTONS.Aim);			//構え
		_result.Add(UIBtlSpritesManager.Skill.BTN_SMALL2,ACTION_BUTTONS.GunUnique);	//固有技
		_result.Add(UIBtlSpritesManager.Skill.BTN_SMALL3,ACTION_BUTTONS.ShotNormalSub);	//カスタム撃ち
		_result.Add(UIBtlSpritesManager.Skill.BTN_SMALL4,ACTION_BUTTONS.Dodge);		//回避
		_result.Add(UIBtlSpritesManager.Skill.BTN_SMALL5,ACTION_BUTTONS.Jump);			//ジャンプ
		_result.Add(UIBtlSpritesManager.Skill.BTN_LARGE,ACTION_BUTTONS.ShotNormalMain);//通常撃ち
		_result.Add(UIBtlSpritesManager.Skill.BTN_PAGE,ACTION_BUTTONS.Change);			//切り替え
		_result.Add(UIBtlSpritesManager.Skill.BTN_ITEM,ACTION_BUTTONS.ChangeItem);		//アイテム
		buttons_table_gun = _result;
	}

	/// <summary>
	/// City page has no Dodge; LARGE starts as TalkOff, which SwitchSkillPanelTalk flips to TalkOn
	/// and back.
	/// </summary>
	void init_tabele_city() {
		var _result = new System.Collections.Generic.Dictionary<UIBtlSpritesManager.Skill,ACTION_BUTTONS>(new DicSkillCompare());
		_result.Add(UIBtlSpritesManager.Skill.BTN_SMALL1,ACTION_BUTTONS.Emotion1);	//エモーション１
		_result.Add(UIBtlSpritesManager.Skill.BTN_SMALL2,ACTION_BUTTONS.Emotion2);	//エモーション２
		_result.Add(UIBtlSpritesManager.Skill.BTN_SMALL3,ACTION_BUTTONS.Emotion3);	//エモーション３
		_result.Add(UIBtlSpritesManager.Skill.BTN_SMALL4,ACTION_BUTTONS.Emotion4);	//エモーション４
		_result.Add(UIBtlSpritesManager.Skill.BTN_SMALL5,ACTION_BUTTONS.Jump);		//ジャンプ
		_result.Add(UIBtlSpritesManager.Skill.BTN_LARGE,ACTION_BUTTONS.TalkOff);	//おしゃべり決定キー
		_result.Add(UIBtlSpritesManager.Skill.BTN_PAGE,ACTION_BUTTONS.Change);		//切り替え
		_result.Add(UIBtlSpritesManager.Skill.BTN_ITEM,ACTION_BUTTONS.ChangeItem);	//アイテム
		buttons_table_city = _result;
	}

	/// <summary>
	/// Loads the player's saved blade and gun slots into the tables through out parameters,
	/// replacing the defaults; the city table is untouched. set_gun_icon_param must run afterwards
	/// so the new gun table gets the aragami swap and its entries reach UIBtlSkillPanels.
	/// </summary>
	public void SetSlotCurrent( int _player_id ) {
		Singleton<PlayerPrefsManager>.Instance.InitArmsSlot( Geo.Common.GameParameter.ArmsModeType.Melee , _player_id , out this.buttons_table_blade );
		Singleton<PlayerPrefsManager>.Instance.InitArmsSlot( Geo.Common.GameParameter.ArmsModeType.Gun , _player_id , out this.buttons_table_gun );
		set_gun_icon_param();
	}

	/// <summary>
	/// Restores the default blade and gun maps, which discards any LinkAid, Gather or bullet swaps
	/// in them, then reapplies the gun icon step; the city table and its talk state are kept.
	/// </summary>
	public void SetSlotDefault() {
		init_tabele_blade();
		init_tabele_gun();
		set_gun_icon_param();
	}

	/// <summary>
	/// When an aragami bullet exists, the first gun slot found holding ShotNormalSub becomes
	/// ShotAragami; with the default table that slot is BTN_SMALL3. Then every gun entry, swapped
	/// or not, is sent to InitGunParam.
	/// </summary>
	void set_gun_icon_param() {
		if( SingletonMonoBehaviour<GameManager>.Instance.IsThereAragamiBullet() )
		{
			var _slot = GetSkillButton( ACTION_BUTTONS.ShotNormalSub, UIBtlSpritesManager.PageType.GUN );
			// INVALID means no slot holds ShotNormalSub, for example after an earlier swap already
			// made it ShotAragami, so nothing is replaced.
			if( _slot != UIBtlSpritesManager.Skill.INVALID )
			{
				buttons_table_gun[ _slot ] = ACTION_BUTTONS.ShotAragami;
			}
		}

		foreach( KeyValuePair<UIBtlSpritesManager.Skill,ActionButtons.ACTION_BUTTONS> _data in this.buttons_table_gun )
		{
			SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.InitGunParam( _data.Key , _data.Value  );
		}
	}

	/// <summary>
	/// Forward lookup: picks the page's table and returns the action bound to the button. It
	/// returns None when the page type is not one of the three or the button is not in the table.
	/// Example: BTN_LARGE on GUN with the default table gives ShotNormalMain.
	/// </summary>
	public ACTION_BUTTONS GetActionButton( UIBtlSpritesManager.Skill _button , UIBtlSpritesManager.PageType _page_type ) {
		ACTION_BUTTONS _result = ACTION_BUTTONS.None;

		System.Collections.Generic.Dictionary<UIBtlSpritesManager.Skill,ACTION_BUTTONS> _dic = null;
		switch( _page_type )
		{
		case UIBtlSpritesManager.PageType.BLADE:	_dic = buttons_table_blade;		break;
		case UIBtlSpritesManager.PageType.GUN:		_dic = buttons_table_gun;		break;
		case UIBtlSpritesManager.PageType.CITY:		_dic = buttons_table_city;		break;
		default:	break;
		}

		if( _dic != null && _dic.ContainsKey( _button ) )
		{
			_result = _dic[_button];
		}

		return _result;

	}

	/// <summary>
	/// Reverse lookup by linear scan: returns the first button in the dictionary's enumeration
	/// order whose action matches. It returns INVALID when nothing matches or the page type is
	/// unknown. Example: Dodge on BLADE with the default table gives BTN_SMALL4; Emotion1 on BLADE
	/// gives INVALID.
	/// </summary>
	public UIBtlSpritesManager.Skill GetSkillButton( ACTION_BUTTONS _action, UIBtlSpritesManager.PageType _page_type ) {
		UIBtlSpritesManager.Skill _result = UIBtlSpritesManager.Skill.INVALID;

		System.Collections.Generic.Dictionary<UIBtlSpritesManager.Skill,ACTION_BUTTONS> _dic = null;
		switch( _page_type )
		{
		case UIBtlSpritesManager.PageType.BLADE:	_dic = buttons_table_blade;		break;
		case UIBtlSpritesManager.PageType.GUN:		_dic = buttons_table_gun;		break;
		case UIBtlSpritesManager.PageType.CITY:		_dic = buttons_table_city;		break;
		// Returns early here because the foreach below would throw on a null table.
		default:	return _result;
		}

		foreach( KeyValuePair<UIBtlSpritesManager.Skill, ACTION_BUTTONS> _data in _dic )
		{
			if( _data.Value == _action )
			{
				_result = _data.Key;
				break;
			}
		}

		return _result;
	}

	/// <summary>
	/// デフォルトのスロットでセットアップする ※今は剣モードのみ
	/// </summary>
	public void SetupDefault() {
		SetPanels( UIBtlSpritesManager.PageType.BLADE );
	}



	/// <summary>
	/// Redraws one page: stores the page type on spritePageType, sets which panels are active and
	/// clears the player's invalid buttons. It then draws an icon for each table entry and tells
	/// the tutorial, if one exists. For a page type outside the three, spritePageType is not
	/// changed, no panels are switched, and the method returns before drawing.
	/// </summary>
	public void SetPanels( UIBtlSpritesManager.PageType _page_type ) {
		System.Collections.Generic.Dictionary<UIBtlSpritesManager.Skill,ACTION_BUTTONS> _dic = null;
		switch( _page_type )
		{
		case UIBtlSpritesManager.PageType.BLADE:	_dic = buttons_table_blade;		SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.spritePageType = UIBtlSpritesManager.PageType.BLADE;	break;
		case UIBtlSpritesManager.PageType.GUN:		_dic = buttons_table_gun;		SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.spritePageType = UIBtlSpritesManager.PageType.GUN;	break;
		case UIBtlSpritesManager.PageType.CITY:		_dic = buttons_table_city;		SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.spritePageType = UIBtlSpritesManager.PageType.CITY;	break;
		default:	break;
		}

		// BTLに限り切り替えを有りにする
		set_active_skill_panels( _page_type );

		if( _dic == null ) { return; }

		// The invalid-button clear is skipped when there is no player controller; drawing still
		// goes on.
		PlayerController _controller = GameManager.Instance.playerController;
		if( null != _controller )
		{
			// ボタンデスクリプションマネジャーの無効なボタンをクリア
			IPlayerButtonEvent _component = _controller.GetOperationUnit<IPlayerButtonEvent>( OperationUnitType.PlayerButtonEvent );
			_component.ClearInvalidButton();
		}

		foreach( KeyValuePair<UIBtlSpritesManager.Skill,ACTION_BUTTONS> data in _dic )
		{
			UIBtlSpritesManager.Skill button = data.Key;
			ACTION_BUTTONS action = data.Value;
			// FrameType returns Normal for every action, so every icon drawn here gets the normal
			// frame.
			UIBtlSpritesManager.FrameType frame_type = FrameType(action);

			switch( action )
			{
			case ACTION_BUTTONS.SlashVEat:
			case ACTION_BUTTONS.SlashHCharge:
			case ACTION_BUTTONS.BladeUnique:
			case ACTION_BUTTONS.Guard:
				SingletonMonoBehaviour<UIManager>.Instance.uiSkillPanels.SetActionIcon( button, UIBtlSpritesManager.ACTION_BUTTONS2ActionType( action ), frame_type );
				break;

			// Normal shots and Aim read the gun parameters the panels hold for this button;
			// ShotAragami instead takes its parameters from the aragami bullet controller.
			case ACTION_BUTTONS.ShotNormalMain:
			case ACTION_BUTTONS.ShotNormalSub:
			case ACTION_BUTTONS.Aim:
				SingletonMonoBehaviour<UIManager>.Instance.uiSkillPanels.SetGunIcon( button, SingletonMonoBehaviour<UIManager>.Instance.uiSkillPanels.GetGunParam(button), frame_type );
				break;

			case ACTION_BUTTONS.ShotAragami:
				SingletonMonoBehaviour<UIManager>.Instance.uiSkillPanels.SetGunIcon( button, SingletonMonoBehaviour<GameManager>.Instance.aragamiBulletController.GetGunParam(), frame_type );
				break;

			// Gun unique skill reuses the BladeUnique action type for its icon.
			case ACTION_BUTTONS.GunUnique:
				SingletonMonoBehaviour<UIManager>.Instance.uiSkillPanels.SetActionIcon( button, UIBtlSpritesManager.ACTION_BUTTONS2ActionType(ACTION_BUTTONS.BladeUnique), frame_type );
				break;

			case ACTION_BUTTONS.Emotion1:
			case ACTION_BUTTONS.Emotion2:
			case ACTION_BUTTONS.Emotion3:
			case ACTION_BUTTONS.Emotion4:
				// Emotion icons come from the slot config's emotion bound to that action.
				SingletonMonoBehaviour<UIManager>.Instance.uiSkillPanels.SetEmotionIcon( button, SingletonMonoBehaviour<GameManager>.Instance.slotConfig.GetEmotionAction( action ) );
				break;

			case ACTION_BUTTONS.TalkOff:
				SingletonMonoBehaviour<UIManager>.Instance.uiSkillPanels.SetTalkIcon( button, UIBtlSpritesManager.TalkType.TALK_OFF );
				break;

			case ACTION_BUTTONS.TalkOn:
				SingletonMonoBehaviour<UIManager>.Instance.uiSkillPanels.SetTalkIcon( button, UIBtlSpritesManager.TalkType.TALK_ON );
				break;

			case ACTION_BUTTONS.Jump:
			case ACTION_BUTTONS.Dodge:
				SingletonMonoBehaviour<UIManager>.Instance.uiSkillPanels.SetActionIcon( button, UIBtlSpritesManager.ACTION_BUTTONS2ActionType(action), frame_type );
				break;

			// Change and ChangeItem draw no icon here; their panels are only enabled or disabled
			// by set_active_skill_panels.
			case ACTION_BUTTONS.Change:
				break;

			case ACTION_BUTTONS.ChangeItem:
				break;

			case ACTION_BUTTONS.LinkAid:
				SingletonMonoBehaviour<UIManager>.Instance.uiSkillPanels.SetLinkAidIcon( button, false );
				break;

			case ACTION_BUTTONS.Gather:
				SingletonMonoBehaviour<UIManager>.Instance.uiSkillPanels.SetGatherIcon( button );
				break;

			default:
				break;
			}

		}

		// The tutorial is notified only when a TutorialManager entity exists, and only after all
		// icons are drawn.
		if( TutorialManager.IsEntity )
		{
			TutorialManager.Instance.OnChangeSkillPanels();
		}

	}

	/// <summary>
	/// 武器の破損状態が変わった後(修理など)に、表示中のページを描き直す
	/// </summary>
	public void ArmsBrokeRefreshPanel() {
		// Redraws whichever page type SetPanels last stored, using the current table contents.
		SetPanels( SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.spritePageType );
	}

	//パラメータから枠状態を判定するためのメソッド
	public UIBtlSpritesManager.FrameType FrameType( ACTION_BUTTONS _action_button ) {
		return UIBtlSpritesManager.FrameType.Normal;
	}

	/// <summary>
	/// Blade and gun enable all eight panels; city enables the six action panels and hides PAGE and
	/// ITEM. All three turn camera suppression on. Other page types leave the panels as they are.
	/// </summary>
	void set_active_skill_panels( UIBtlSpritesManager.PageType _page_type ) {
		switch( _page_type )
		{
		case UIBtlSpritesManager.PageType.BLADE:
			SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.SetActiveCameraSuppression( true );
			SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.SetActiveSkillPanels( UIBtlSpritesManager.Skill.BTN_SMALL1, true );
			SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.SetActiveSkillPanels( UIBtlSpritesManager.Skill.BTN_SMALL2, true );
			SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.SetActiveSkillPanels( UIBtlSpritesManager.Skill.BTN_SMALL3, true );
			SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.SetActiveSkillPanels( UIBtlSpritesManager.Skill.BTN_SMALL4, true );
			SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.SetActiveSkillPanels( UIBtlSpritesManager.Skill.BTN_SMALL5, true );
			SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.SetActiveSkillPanels( UIBtlSpritesManager.Skill.BTN_LARGE, true );
			SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.SetActiveSkillPanels( UIBtlSpritesManager.Skill.BTN_PAGE, true );
			SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.SetActiveSkillPanels( UIBtlSpritesManager.Skill.BTN_ITEM, true );
			break;
		case UIBtlSpritesManager.PageType.GUN:
			SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.SetActiveCameraSuppression( true );
			SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.SetActiveSkillPanels( UIBtlSpritesManager.Skill.BTN_SMALL1, true );
			SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.SetActiveSkillPanels( UIBtlSpritesManager.Skill.BTN_SMALL2, true );
			SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.SetActiveSkillPanels( UIBtlSpritesManager.Skill.BTN_SMALL3, true );
			SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.SetActiveSkillPanels( UIBtlSpritesManager.Skill.BTN_SMALL4, true );
			SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.SetActiveSkillPanels( UIBtlSpritesManager.Skill.BTN_SMALL5, true );
			SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.SetActiveSkillPanels( UIBtlSpritesManager.Skill.BTN_LARGE, true );
			SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.SetActiveSkillPanels( UIBtlSpritesManager.Skill.BTN_PAGE, true );
			SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.SetActiveSkillPanels( UIBtlSpritesManager.Skill.BTN_ITEM, true );
			break;
		case UIBtlSpritesManager.PageType.CITY:
			SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.SetActiveCameraSuppression( true );
			SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.SetActiveSkillPanels( UIBtlSpritesManager.Skill.BTN_SMALL1, true );
			SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.SetActiveSkillPanels( UIBtlSpritesManager.Skill.BTN_SMALL2, true );
			SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.SetActiveSkillPanels( UIBtlSpritesManager.Skill.BTN_SMALL3, true );
			SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.SetActiveSkillPanels( UIBtlSpritesManager.Skill.BTN_SMALL4, true );
			SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.SetActiveSkillPanels( UIBtlSpritesManager.Skill.BTN_SMALL5, true );
			SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.SetActiveSkillPanels( UIBtlSpritesManager.Skill.BTN_LARGE, true );
			SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.SetActiveSkillPanels( UIBtlSpritesManager.Skill.BTN_PAGE, false );
			SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.SetActiveSkillPanels( UIBtlSpritesManager.Skill.BTN_ITEM, false );
			break;
		default:
			break;
		}
	}




// ここから変更系



	public void SwitchSkillPanelTalk( UIBtlSpritesManager.TalkType _talk_type ) {

		// These are the values used when the talk type is neither case: both stay TalkOff, so
		// TalkOff slots are rewritten to TalkOff and their icon is still set with the given type.
		ACTION_BUTTONS _target	= ACTION_BUTTONS.TalkOff;
		ACTION_BUTTONS _result	= ACTION_BUTTONS.TalkOff;

		// TALK_ON turns TalkOff slots into TalkOn, and TALK_OFF does the reverse. Example: with
		// the default city table, TALK_ON changes BTN_LARGE to TalkOn and sets its icon to
		// TALK_ON.
		switch( _talk_type )
		{
		case UIBtlSpritesManager.TalkType.TALK_OFF:
			_target	= ACTION_BUTTONS.TalkOn;
			_result	= ACTION_BUTTONS.TalkOff;
			break;
		case UIBtlSpritesManager.TalkType.TALK_ON:
			_target	= ACTION_BUTTONS.TalkOff;
			_result	= ACTION_BUTTONS.TalkOn;
			break;
		default:
			break;
		}

		// Keys are gathered first and written in a second loop, so the dictionary is not modified
		// while it is being enumerated.
		System.Collections.Generic.List<UIBtlSpritesManager.Skill> _list = new System.Collections.Generic.List<UIBtlSpritesManager.Skill>();
		foreach( KeyValuePair<UIBtlSpritesManager.Skill, ACTION_BUTTONS> data in buttons_table_city )
		{
			if( data.Value == _target )
			{
				_list.Add( data.Key );
			}
		}

		foreach( var key in _list )
		{
			buttons_table_city[ key ] = _result;
			// The icon is set directly, whether or not the city page is the one shown.
			SingletonMonoBehaviour<UIManager>.Instance.uiSkillPanels.SetTalkIcon( key, _talk_type );
		}
	}



	/// <summary>
	/// Replaces every value equal to _target with _result in the given table, using the same
	/// two-pass scheme as the talk switch. When nothing matches, the table is unchanged. Nothing is
	/// redrawn here.
	/// </summary>
	void switch_button_table(
		ref System.Collections.Generic.Dictionary<UIBtlSpritesManager.Skill,ACTION_BUTTONS> _tarble ,
		ACTION_BUTTONS _target ,
		ACTION_BUTTONS _result )
	{
		System.Collections.Generic.List<UIBtlSpritesManager.Skill> _list = new System.Collections.Generic.List<UIBtlSpritesManager.Skill>();

		foreach( KeyValuePair<UIBtlSpritesManager.Skill, ACTION_BUTTONS> _data in _tarble )
		{
			if( _data.Value == _target )
			{
				_list.Add( _data.Key );
			}
		}

		foreach( UIBtlSpritesManager.Skill _key in _list )
		{
			_tarble[ _key ] = _result;
		}
	}

	/// <summary>
	/// Enabling swaps SlashHCharge for LinkAid in the blade table and ShotNormalMain for LinkAid in
	/// the gun table; disabling swaps them back. Example: with the default tables, true puts
	/// LinkAid on BTN_LARGE in both. Each page is redrawn only if it is the one shown; the other
	/// page picks up the change at its next SetPanels.
	/// </summary>
	public void SwitchSkillPanelLinkAid( bool _link_aid_enable ) {
		ACTION_BUTTONS _target = ( _link_aid_enable ) ? ACTION_BUTTONS.SlashHCharge : ACTION_BUTTONS.LinkAid;
		ACTION_BUTTONS _result = ( _link_aid_enable ) ? ACTION_BUTTONS.LinkAid : ACTION_BUTTONS.SlashHCharge;
		// If Gather already holds those slots, no SlashHCharge or ShotNormalMain is left to match,
		// so enabling changes nothing. Disabling turns every LinkAid slot back into the original
		// action.
		switch_button_table( ref this.buttons_table_blade , _target , _result );

		if( UIBtlSpritesManager.PageType.BLADE == SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.spritePageType ) {
			SetPanels( UIBtlSpritesManager.PageType.BLADE );
		}

		ACTION_BUTTONS _target_g = ( _link_aid_enable ) ? ACTION_BUTTONS.ShotNormalMain : ACTION_BUTTONS.LinkAid;
		ACTION_BUTTONS _result_g = ( _link_aid_enable ) ? ACTION_BUTTONS.LinkAid : ACTION_BUTTONS.ShotNormalMain;
		switch_button_table( ref this.buttons_table_gun , _target_g , _result_g );

		if( UIBtlSpritesManager.PageType.GUN == SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.spritePageType ) {
			SetPanels( UIBtlSpritesManager.PageType.GUN );
		}
	}

	/// <summary>
	/// Updates the icon of the first gun slot bound to ShotNormalMain with the current main
	/// bullet's parameters. It returns without drawing when no slot has that action, such as while
	/// LinkAid or Gather holds BTN_LARGE. The table itself is not changed.
	/// </summary>
	public void SwitchSkillPanelMainBullet() {
		// Parameters are fetched before the search, so this call happens even when nothing is
		// drawn.
		GunParam _param = GameManager.Instance.GetCurrentEquipBulletUIParam( true );

		UIBtlSpritesManager.Skill _target = UIBtlSpritesManager.Skill.INVALID;
		foreach( var _data in this.buttons_table_gun )
		{
			if( _data.Value == ACTION_BUTTONS.ShotNormalMain )
			{
				_target = _data.Key;
				break;
			}
		}

		if( UIBtlSpritesManager.Skill.INVALID == _target ) {
			return;
		}
		SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.SetGunIconWithCheckCurrentPage( _target , _param );
	}

	/// <summary>
	/// True swaps ShotNormalSub slots to ShotAragami and false swaps them back. Each swapped slot's
	/// icon is redrawn with the matching bullet parameters.
	/// </summary>
	public void SwitchSkillPanelSubBullet( bool _is_there_aragami_bullet ) {
		ACTION_BUTTONS _target	= ( _is_there_aragami_bullet ) ? ACTION_BUTTONS.ShotNormalSub	: ACTION_BUTTONS.ShotAragami;
		ACTION_BUTTONS _result	= ( _is_there_aragami_bullet ) ? ACTION_BUTTONS.ShotAragami		: ACTION_BUTTONS.ShotNormalSub;

		var _list = new System.Collections.Generic.List<UIBtlSpritesManager.Skill>();

		foreach( KeyValuePair<UIBtlSpritesManager.Skill, ACTION_BUTTONS> _data in this.buttons_table_gun )
		{
			if( _data.Value == _target )
			{
				_list.Add( _data.Key );
			}
		}

		// When there is no slot to swap, as when the same flag is passed twice, the method falls
		// back to the slots already holding _result so their icons are still refreshed. Example: a
		// second call with true finds no ShotNormalSub, collects the ShotAragami slot, reassigns
		// it the same value and redraws it.
		if( _list.Count == 0 ) {
			foreach( KeyValuePair<UIBtlSpritesManager.Skill, ACTION_BUTTONS> _data in this.buttons_table_gun )
			{
				if( _data.Value == _result )
				{
					_list.Add( _data.Key );
				}
			}
		}

		foreach( UIBtlSpritesManager.Skill _key in _list )
		{
			this.buttons_table_gun[ _key ] = _result;
			GunParam _param;
			// The parameter source follows the flag: the aragami bullet controller when true,
			// otherwise GetCurrentEquipBulletUIParam with false, where the main bullet path passes
			// true.
			if( _is_there_aragami_bullet )
			{
				_param = GameManager.Instance.aragamiBulletController.GetGunParam();
			}
			else
			{
				_param = GameManager.Instance.GetCurrentEquipBulletUIParam( false );
			}
			SingletonMonoBehaviour<UIManager>.Instance.uiSkillPanels.SetGunIconWithCheckCurrentPage( _key , _param );
		}

	}

	/// <summary>
	/// Same scheme as SwitchSkillPanelLinkAid with Gather in place of LinkAid: SlashHCharge and
	/// ShotNormalMain give way to Gather when enabled and come back when disabled. Only the page
	/// that is shown is redrawn.
	/// </summary>
	public void SwitchSkillPanelGather( bool _gather_enable ) {
		ACTION_BUTTONS _target = ( _gather_enable ) ? ACTION_BUTTONS.SlashHCharge : ACTION_BUTTONS.Gather;
		ACTION_BUTTONS _result = ( _gather_enable ) ? ACTION_BUTTONS.Gather : ACTION_BUTTONS.SlashHCharge;
		switch_button_table( ref this.buttons_table_blade , _target , _result );

		if( UIBtlSpritesManager.PageType.BLADE == SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.spritePageType ) {
			SetPanels( UIBtlSpritesManager.PageType.BLADE );
		}

		ACTION_BUTTONS _target_g = ( _gather_enable ) ? ACTION_BUTTONS.ShotNormalMain : ACTION_BUTTONS.Gather;
		ACTION_BUTTONS _result_g = ( _gather_enable ) ? ACTION_BUTTONS.Gather : ACTION_BUTTONS.ShotNormalMain;
		switch_button_table( ref this.buttons_table_gun , _target_g , _result_g );

		if( UIBtlSpritesManager.PageType.GUN == SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.spritePageType ) {
			SetPanels( UIBtlSpritesManager.PageType.GUN );
		}
	}

}
