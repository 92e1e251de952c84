/*
 * Drives the party-search filter menu: it keeps the filter values (level range, server, password,
 * purpose, leader skill) as fields, shows them through a FindRecruitMenuUI component, and turns
 * them into a PartyInfoListReq when the right-hand button is pressed. Exec must run before the
 * buttons are used, because it stores the result and cancel callbacks, resets every value and
 * wires the four numeric input fields. Each input field writes its field and then rewrites the
 * label through get_string, which shows a text-data label instead of the number while a value is
 * still at its default 0. The purpose is edited through a separate picker menu.
 */
using UnityEngine;
using Geo.Common.Packet;

/// <summary>
/// マルチ募集メニュー 探す
/// </summary>
public class PartyMenuUiRecruitmentFind : PartyMenuUiBase, IFindRecruitMenuUser
{
	/// <summary>
	/// Every default is 0, which is below each *_LIMIT_MIN below, so 0 means "not specified":
	/// get_string shows a text-data label for it, and the request carries 0 (or "0" for the
	/// password).
	/// </summary>
	private const int DEFALUT_LEVEL_LIMIT_MIN	= 0;	// 最小レベルのデフォルト値
	private const int DEFALUT_LEVEL_LIMIT_MAX	= 0;	// 最大レベルのデフォルト値
	private const int DEFALUT_SERVER			= 0;	// 鯖のデフォルト値
	private const int DEFALUT_PASSWORD			= 0;	// パスワードのデフォルト値
	private const PartyManager.Purpose	DEFALUT_PURPOSE = PartyManager.Purpose.Default;			// 目的のデフォルト値
	private const int DEFALUT_LEADER_SKILL		= 0;	// 発動条件リーダースキルのデフォルト値

	/// <summary>
	/// Bounds handed to clip_int when an input field opens and to to_int when typed text is stored;
	/// levels use 1..99, servers 1..999 and passwords 1..99999.
	/// </summary>
	public const int LEVEL_LIMIT_MAX	= 99;	// 最大レベル
	public const int LEVEL_LIMIT_MIN	= 1;	// 最低レベル
	public const int SERVER_LIMIT_MAX	= 999;	// 最大サーバー値
	public const int SERVER_LIMIT_MIN	= 1;	// 最低サーバー値
	public const int PASSWORD_LIMIT_MAX	= 99999;// 最大パスワード値
	public const int PASSWORD_LIMIT_MIN	= 1;	// 最低パスワード値
	
	/// <summary>
	/// Set on each Exec call and invoked by OnTouchButtonRight with the built request; it is not
	/// null-checked there, so Exec has to run first.
	/// </summary>
	private System.Action<PartyInfoListReq> callback;	// 検索開始ボタン押した時の処理
	/// <summary>
	/// May be null; OnTouchClose checks it before calling.
	/// </summary>
	private System.Action cancel_callback;// 閉じるボタンおした時の処理
	private FindRecruitMenuUI menu_ui;
	private int level_limit_min;
	private int level_limit_max;
	private int server;
	private int password;
	private PartyManager.Purpose purpose;
	private int leader_skill;
	private TextInputFieldWithCommonButton input_level_min_field;
	private TextInputFieldWithCommonButton input_level_max_field;
	private TextInputFieldWithCommonButton input_server_field;
	private TextInputFieldWithCommonButton input_password_field;
	/// <summary>
	/// Non-null only while the purpose picker is open; cleared by the picker's own closing callback
	/// or by AllHide.
	/// </summary>
	private PartyMenuUiPurposeSelect ui_purpose_select;
	
	public PartyMenuUiRecruitmentFind(GameObject _parent_gameobject) : base(_parent_gameobject)
	{
		// Looks up the menu component on the root object and hands it this object as its
		// IFindRecruitMenuUser; this happens once per instance, while the values are reset on
		// every Exec.
		menu_ui = root_object.GetComponent<FindRecruitMenuUI>();
		menu_ui.Initialize(this);
	}

	public override string PATH { get { return("Recruitment/FindRecruit"); } }

	/// <summary>
	/// メニュー実行
	/// </summary>
	/// <param name="_callback"></param>
	/// <param name="_cancel_callback"></param>
	public void Exec(System.Action<Geo.Common.Packet.PartyInfoListReq> _callback, System.Action _cancel_callback)
	{
		// Stores both callbacks, shows the menu, then calls set_default, so every opening starts
		// from unfiltered values. The four input fields are looked up and their handlers
		// registered again on each call.
		callback = _callback;
		cancel_callback = _cancel_callback;
		menu_ui.ChangeVisible(true);
		
		// 値をメニューに反映させる
		set_default();

		// 最小レベル
		input_level_min_field = (get_gameobject("LvLimitMin/Button").GetComponent<TextInputFieldWithCommonButton>());
		input_level_min_field.SetActive(true);
		input_level_min_field.RegisterInputEvent(() => 
		                                         { 
			// The first handler gives the field its starting text: the stored value passed to
			// clip_int with the 1..99 bounds, so an unset 0 is not shown as-is. The second stores
			// the typed text through to_int with the same bounds and refreshes the label.
			int v = clip_int(level_limit_min, LEVEL_LIMIT_MIN, LEVEL_LIMIT_MAX);
			SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_ENTER1);
			return(v.ToString()); 
		}
		                                         ,(string _str) =>
		                                         {
			level_limit_min = to_int(_str, LEVEL_LIMIT_MIN, LEVEL_LIMIT_MAX);
			menu_ui.ChangeValue(FindRecruitMenuUI.ItemType.LevelLimitMin, get_string (FindRecruitMenuUI.ItemType.LevelLimitMin)); 
			SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_ENTER1);
		}
		);

		// 最大レベル
		input_level_max_field = (get_gameobject("LvLimitMax/Button").GetComponent<TextInputFieldWithCommonButton>());
		input_level_max_field.SetActive(true);
		input_level_max_field.RegisterInputEvent(() => 
		                                         { 
			// Same two-handler pattern as the minimum level, over the same 1..99 bounds.
			int v = clip_int(level_limit_max, LEVEL_LIMIT_MIN, LEVEL_LIMIT_MAX);
			SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_ENTER1);
			return(v.ToString()); 
		}
		                                         ,(string _str) => 
		                                         {
			level_limit_max = to_int(_str, LEVEL_LIMIT_MIN, LEVEL_LIMIT_MAX);
			menu_ui.ChangeValue(FindRecruitMenuUI.ItemType.LevelLimitMax, get_string (FindRecruitMenuUI.ItemType.LevelLimitMax)); 
			SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_ENTER1);
		}
		);

		// サーバー
		input_server_field = (get_gameobject("Server/Button").GetComponent<TextInputFieldWithCommonButton>());
		input_server_field.SetActive(true);
		input_server_field.RegisterInputEvent(() => 
		                                      { 
			// Server values use the 1..999 bounds.
			int v = clip_int(server, SERVER_LIMIT_MIN, SERVER_LIMIT_MAX);
			SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_ENTER1);
			return(v.ToString()); 
		}
		                                      ,(string _str) => 
		                                      {
			server = to_int(_str, SERVER_LIMIT_MIN, SERVER_LIMIT_MAX);
			menu_ui.ChangeValue(FindRecruitMenuUI.ItemType.Server, get_string (FindRecruitMenuUI.ItemType.Server));
			SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_ENTER1);
		}
		);

		// パスワード
		input_password_field = (get_gameobject("Password/Button").GetComponent<TextInputFieldWithCommonButton>());
		input_password_field.SetActive(true);
		input_password_field.RegisterInputEvent(() => 
		                                        { 
			// The password is kept as an int within 1..99999 and only turned into text when the
			// request is built.
			int v = clip_int(password, PASSWORD_LIMIT_MIN, PASSWORD_LIMIT_MAX);
			SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_ENTER1);
			return(v.ToString()); 
		}
		                                        ,(string _str) => 
		                                        {
			password = to_int(_str, PASSWORD_LIMIT_MIN, PASSWORD_LIMIT_MAX);
			menu_ui.ChangeValue(FindRecruitMenuUI.ItemType.Password, get_string (FindRecruitMenuUI.ItemType.Password));
			SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_ENTER1);
		}
		);
	}
	
	public void OnTouchItem(FindRecruitMenuUI.ItemType _item_type)
	{
		// Only Purpose does anything. The numeric items break without action, because their
		// editing goes through the input fields registered in Exec.
		switch(_item_type)
		{
		case FindRecruitMenuUI.ItemType.LevelLimitMax:	// 最大レベル
		case FindRecruitMenuUI.ItemType.LevelLimitMin:	// 最小レベル
		case FindRecruitMenuUI.ItemType.Server:			// サーバー
		case FindRecruitMenuUI.ItemType.Password:		// パスワード
		case FindRecruitMenuUI.ItemType.LeaderSkill:	// 発動条件リーダースキル
			break;		// テキストを押された場合でも処理は無し
		case FindRecruitMenuUI.ItemType.Purpose:      // 目的
			SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_ENTER1);
			// The picker is created on the grandparent of this menu's root object. Its callback
			// applies the chosen purpose and updates the label only when _enter is true, then
			// hides the picker and drops the reference in either case.
			ui_purpose_select = new PartyMenuUiPurposeSelect(root_object.transform.parent.parent.gameObject, (_enter, _purpose) =>
			                                                 {
				// 変更あり
				if(_enter == true)
				{
					purpose = _purpose;
					menu_ui.ChangeValue(FindRecruitMenuUI.ItemType.Purpose, GetPurposeText (_purpose));
					SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_ENTER1);
				}
				ui_purpose_select.AllHide();
				ui_purpose_select = null;
			});
			ui_purpose_select.AllShow();
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// 閉じるボタンを押した時の処理
	/// </summary>
	public void OnTouchClose()
	{
		// Hides the menu and plays the cancel sound before handing control back through the
		// optional cancel callback.
		menu_ui.ChangeVisible(false);
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_CANCEL1);

		if(cancel_callback != null)
		{
			cancel_callback();
		}
	}
	
	/// <summary>
	/// リセットボタンを押した時の処理
	/// </summary>
	public void OnTouchReset()
	{
		// 初期値をセットする。
		set_default();

		// Only the values and labels are reset; the callbacks and the menu's visibility are
		// unchanged.
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_ENTER1);
	}
	
	/// <summary>
	/// 左側ボタンを押した時の処理
	/// </summary>
	public void OnTouchButtonLeft()
	{
		// 閉じる
		OnTouchClose();
	}
	
	/// <summary>
	/// 右側ボタンを押した時の処理
	/// </summary>
	public void OnTouchButtonRight()
	{
		// Geo用に変換して渡す
		PartyInfoListReq	packet = new PartyInfoListReq();
		// Unset filters go out as their defaults. For example, with no password entered the
		// request carries Password "0", and the purpose enum is sent as its int value.
		packet.MinLevel = level_limit_min;
		packet.MaxLevel = level_limit_max;
		packet.Intention = (int)purpose;
		packet.Password = password.ToString();
		packet.ServerId = server;
		packet.LeaderSkill = leader_skill;
		
		// The caller receives the request before the menu is hidden.
		callback(packet);
		
		menu_ui.ChangeVisible(false);
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_ENTER1);
	}
	
	private void set_default()
	{
		// Restores every filter to its 0/Default value, then rewrites the labels so they read as
		// not specified. Leader skill is reset here but has no label refresh.
		level_limit_min = DEFALUT_LEVEL_LIMIT_MIN;  // 最小レベル
		level_limit_max = DEFALUT_LEVEL_LIMIT_MAX;  // 最大レベル
		server = DEFALUT_SERVER;                    // サーバー
		password = DEFALUT_PASSWORD;                // パスワード
		purpose = DEFALUT_PURPOSE;                  // 目的
		leader_skill  = DEFALUT_LEADER_SKILL;       // 発動条件リーダースキル
		
		// UIに値を反映
		menu_ui.ChangeValue(FindRecruitMenuUI.ItemType.LevelLimitMin, get_string (FindRecruitMenuUI.ItemType.LevelLimitMin));
		menu_ui.ChangeValue(FindRecruitMenuUI.ItemType.LevelLimitMax, get_string (FindRecruitMenuUI.ItemType.LevelLimitMax));
		menu_ui.ChangeValue(FindRecruitMenuUI.ItemType.Server, get_string (FindRecruitMenuUI.ItemType.Server));
		menu_ui.ChangeValue(FindRecruitMenuUI.ItemType.Password, get_string (FindRecruitMenuUI.ItemType.Password));
		menu_ui.ChangeValue(FindRecruitMenuUI.ItemType.Purpose, get_string (FindRecruitMenuUI.ItemType.Purpose));
	}
	
	private string get_string(FindRecruitMenuUI.ItemType _item_type)
	{
		// Builds the display text for one item: a text-data label while the value equals its 0
		// default, otherwise the number. For example, level_limit_min 0 shows the label and 15
		// shows "15". Purpose always goes through GetPurposeText, and LeaderSkill returns the
		// empty string.
		string ret_str = string.Empty;
		
		switch(_item_type)
		{
		case FindRecruitMenuUI.ItemType.LevelLimitMin:  // 最小レベル
			if(level_limit_min == DEFALUT_LEVEL_LIMIT_MIN)
			{
				ret_str = TextDataManager.Instance.GetPartyMenuTextData(WordsAndText.PartyMenuID.MenuDefaultLine3);	// 指定なし
			}
			else
			{
				ret_str = level_limit_min.ToString();
			}
			break;
		case FindRecruitMenuUI.ItemType.LevelLimitMax:  // 最大レベル
			if(level_limit_max == DEFALUT_LEVEL_LIMIT_MAX)
			{
				ret_str = TextDataManager.Instance.GetPartyMenuTextData(WordsAndText.PartyMenuID.MenuDefaultLine2); // 指定なし
			}
			else
			{
				ret_str = level_limit_max.ToString();
			}
			break;
		case FindRecruitMenuUI.ItemType.Server:         // サーバー
			if(server == DEFALUT_SERVER)
			{
				ret_str = TextDataManager.Instance.GetPartyMenuTextData(WordsAndText.PartyMenuID.MenuDefaultLine2);  // 指定なし
			}
			else
			{
				ret_str = server.ToString();
			}
			break;
		case FindRecruitMenuUI.ItemType.Password:       // パスワード
			if(password == DEFALUT_PASSWORD)
			{
				ret_str = TextDataManager.Instance.GetPartyMenuTextData(WordsAndText.PartyMenuID.MenuDefaultLine5); // 指定しない
			}
			else
			{
				ret_str = password.ToString();
			}
			break;
		case FindRecruitMenuUI.ItemType.Purpose:        // 目的
			ret_str = GetPurposeText(purpose);
			break;
		case FindRecruitMenuUI.ItemType.LeaderSkill:    // 発動条件リーダースキル
			break;
		}
		return(ret_str);
	}

	public override void AllHide()
	{
		// Besides the base hiding, finishes the menu component and closes any open purpose picker,
		// so the picker does not stay on screen after this menu is gone.
		base.AllHide();
		menu_ui.Finish();
		if(ui_purpose_select != null)
		{
			ui_purpose_select.AllHide();
			ui_purpose_select = null;
		}
	}
}
