/*
 * Drives the form for registering a party recruitment: minimum level, member limit, password flag,
 * purpose and comment. The constructor fills the labels, shows the starting values and registers
 * the input-field handlers, which store the edited values in fields and echo them to the texts.
 * AllShow and AllHide switch the input fields on and off and redraw the texts from the stored
 * values, and the purpose is chosen through a separate picker. MakePartyRegisterReq packs the
 * current values into a PartyRegisterReq.
 */
using UnityEngine;
using Geo.Common.Packet;

/// <summary>
/// マルチ募集メニュー 参加募集
/// </summary>
public class PartyMenuUiRecruitmentRecruit : PartyMenuUiBase
{
	/// <summary>
	/// Paths relative to this menu's root object, used with set_text, Show/Hide, add_tap_event and
	/// get_gameobject.
	/// </summary>
	private static readonly string PATH_LEVELLIMITMIN_LABEL_TEXT = "LevelLimitMin/Label/Text";  // 挑戦レベル下限ラベル
	private static readonly string PATH_LEVELLIMITMIN_VALUE_TEXT = "LevelLimitMin/Value/Text";  // 挑戦レベル下限テキスト
	private static readonly string PATH_LEVELLIMITMIN_LABEL2_TEXT = "LevelLimitMin/Label2/Text";// 挑戦レベル下限備考ラベル
	private static readonly string PATH_MEMBERLIMITMAX_LABEL_TEXT = "MemberLimitMax/Label/Text";// 募集人数上限ラベル
	private static readonly string PATH_MEMBERLIMITMAX_VALUE_TEXT = "MemberLimitMax/Value/Text";// 募集人数上限テキスト
	private static readonly string PATH_MEMBERLIMITMAX_LABEL2_TEXT = "MemberLimitMax/Label2/Text";// 募集人数上限備考ラベル
	private static readonly string PATH_PASSWORDCHECK_LABEL_TEXT = "Password/Label/Text";       // パスワードチェックラベル
	private static readonly string PATH_PASSWORDCHECK_IMAGE = "Password/CheckBox/image";			// パスワードチェック画像
	private static readonly string PATH_PURPOSE_LABEL_TEXT = "Purpose/Label/Text";				// 目的ラベル
	private static readonly string PATH_PURPOSE_VALUE_TEXT = "Purpose/Value/Text";				// 目的テキスト
	private static readonly string PATH_COMMENT_LABEL_TEXT = "Comment/Label/Text";				// コメントラベル
	private static readonly string PATH_COMMENT_VALUE_TEXT = "Comment/Value/Text";				// コメントテキスト
	private static readonly string PATH_LEVELLIMITMIN_VALUE_BACK = "LevelLimitMin/Value/Back";		// 挑戦レベル下限テキスト背景
	private static readonly string PATH_MEMBERLIMITMAX_VALUE_BACK = "MemberLimitMax/Value/Back";		// 募集人数上限テキスト背景
	private static readonly string PATH_PURPOSE_TAB_BASE = "Purpose/Tab/Base";					// 目的タブ
	private static readonly string PATH_COMMENT_VALUE_BACK_BACK2 = "Comment/Value/Back/Back2";	// コメントテキスト背景背景
	private static readonly string PATH_PASSWORDCHECK_CHECK_BOX = "Password/CheckBox";			// パスワードチェックボックス
	public const string NAME_BUTTON_ENTER = "ButtonEnter";
	
	/// <summary>
	/// The member limit ranges from 2 to 4 and starts at 4; the lower bound is raised further while
	/// a party is already formed (see the member input handler).
	/// </summary>
	public const int MEMBER_LIMIT_MAX	= 4;	// 募集人数上限
	public const int MEMBER_LIMIT_MIN	= 2;	// 募集人数下限
	public const int MEMBER_LIMIT_DEFAULT = 4;	// 募集人数のデフォルト値
	public const int LEVEL_LIMIT_MAX	= 99;	// レベル下限
	public const int LEVEL_LIMIT_MIN	= 1;	// レベル下限
	public const int LEVEL_LIMIT_DEFAULT = 1;	// レベル下限のデフォルト値
	public const int COMMENT_LENGTH_WIDTH	= 26;	// 入力文字数の横幅
	public const int COMMENT_LENGTH_HEIGHT	= 3;	// 入力文字数の縦幅
	/// <summary>
	/// Derived as 26 × 3 = 78 characters.
	/// </summary>
	public const int COMMENT_LENGTH_MAX	= (COMMENT_LENGTH_WIDTH * COMMENT_LENGTH_HEIGHT);	// 入力可能文字数	
	/// <summary>
	/// Stored as an int and cast to PartyManager.Purpose when its text is looked up.
	/// </summary>
	public const int PURPOSE_DEFAULT	= 1;	// 目的（デフォルト）
	
	/// <summary>
	/// These values persist across AllHide/AllShow, because nothing here resets them;
	/// MakePartyRegisterReq reads them as they stand.
	/// </summary>
	private int		level_limit	= LEVEL_LIMIT_DEFAULT;	// 最低レベル
	private int		member_limit = MEMBER_LIMIT_DEFAULT;	// 募集人数
	private int 	purpose = PURPOSE_DEFAULT;	// プレイ目的
	private string	comment = string.Empty;	// コメント
	/// <summary>
	/// Only a flag: toggled by the checkbox and sent as a bool, with no password text kept here.
	/// </summary>
	private bool	password = false;	// パスワード設定を行ったかどうか
	
	private TextInputFieldWithCommonButton input_level_min_field;
	private TextInputFieldWithCommonButton input_member_field;
	private TextInputFieldWithCommonButton input_comment_field;
	private PartyMenuUiPurposeSelect ui_purpose_select;
	
	public PartyMenuUiRecruitmentRecruit(GameObject _parent_gameobject) : base(_parent_gameobject)
	{
		// 初期コメント
		comment = TextDataManager.Instance.GetPartyMenuTextData(WordsAndText.PartyMenuID.CommonDefaultComment);

		// ラベルとボタンのテキストを入れる
		set_text(PATH_LEVELLIMITMIN_LABEL_TEXT, TextDataManager.Instance.GetPartyMenuTextData(WordsAndText.PartyMenuID.MenuLevelLimit));
		set_text(PATH_LEVELLIMITMIN_LABEL2_TEXT, TextDataManager.Instance.GetPartyMenuTextData(WordsAndText.PartyMenuID.MenuMoreThan));
		set_text(PATH_MEMBERLIMITMAX_LABEL_TEXT, TextDataManager.Instance.GetPartyMenuTextData(WordsAndText.PartyMenuID.MenuRecruitNum));
		set_text(PATH_MEMBERLIMITMAX_LABEL2_TEXT, TextDataManager.Instance.GetPartyMenuTextData(WordsAndText.PartyMenuID.MenuHuman));
		set_text(PATH_PASSWORDCHECK_LABEL_TEXT, TextDataManager.Instance.GetPartyMenuTextData(WordsAndText.PartyMenuID.MenuRecruitPassword));
		set_text(PATH_PURPOSE_LABEL_TEXT, TextDataManager.Instance.GetPartyMenuTextData(WordsAndText.PartyMenuID.MenuPartyPurpose));
		set_text(PATH_COMMENT_LABEL_TEXT, TextDataManager.Instance.GetPartyMenuTextData(WordsAndText.PartyMenuID.MenuRecruitComment));
		make_button(NAME_BUTTON_ENTER, TextDataManager.Instance.GetPartyMenuTextData(WordsAndText.PartyMenuID.MenuRegistEnter), "Text");
		
		// ボタンにコールバックを設定
		add_tap_event(PATH_PURPOSE_TAB_BASE, () => { on_input_purpose(); });
		add_tap_event(PATH_PASSWORDCHECK_CHECK_BOX, () => { on_input_password(); });
		
		// 初期値を表示
		set_text(PATH_LEVELLIMITMIN_VALUE_TEXT, level_limit.ToString());
		set_text(PATH_MEMBERLIMITMAX_VALUE_TEXT, member_limit.ToString());
		set_text(PATH_PURPOSE_VALUE_TEXT, GetPurposeText(((PartyManager.Purpose)purpose)));
		set_text(PATH_COMMENT_VALUE_TEXT, TextDataManager.Instance.GetPartyMenuTextData(WordsAndText.PartyMenuID.CommonDefaultComment));
		
		// パスワード画像を非表示（パスワードを設定していない）
		Hide(PATH_PASSWORDCHECK_IMAGE);

		// 最低レベル
		input_level_min_field = (get_gameobject(PATH_LEVELLIMITMIN_VALUE_BACK).GetComponent<TextInputFieldWithCommonButton>());
		// The field opens with the stored level as-is. Typed text is stored through to_int with
		// the 1..99 bounds and redrawn from the stored value.
		input_level_min_field.RegisterInputEvent(() => 
		                                         { 
			SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_ENTER1);
			return(level_limit.ToString()); 
		}
		                                         ,(string _str) => 
		                                         {
			level_limit = to_int(_str, LEVEL_LIMIT_MIN, LEVEL_LIMIT_MAX);
				// 文字列を追加
			set_text(PATH_LEVELLIMITMIN_VALUE_TEXT, level_limit.ToString());
			SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_ENTER1);
		}
		);

		// 募集人数
		input_member_field = (get_gameobject(PATH_MEMBERLIMITMAX_VALUE_BACK).GetComponent<TextInputFieldWithCommonButton>());
		input_member_field.RegisterInputEvent(() => 
		                                      { 
			SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_ENTER1);
			return(member_limit.ToString()); 
		}
		                                      ,(string _str) => 
		                                      {
			// The lower bound depends on the current party: with fewer than 2 members it stays 2;
			// with 2 members it becomes 3; with 3 it becomes 4, leaving only 4 within the upper
			// bound of 4.
			int min = MEMBER_LIMIT_MIN;
			if(2 <= SingletonMonoBehaviour<PartyManager>.Instance.partyMember.Count)
			{
				min = SingletonMonoBehaviour<PartyManager>.Instance.partyMember.Count + 1;
			}
			member_limit = to_int(_str, min, MEMBER_LIMIT_MAX);
			set_text(PATH_MEMBERLIMITMAX_VALUE_TEXT, member_limit.ToString());
			SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_ENTER1);
		}
		);

		// コメント
		input_comment_field = (get_gameobject(PATH_COMMENT_VALUE_BACK_BACK2).GetComponent<TextInputFieldWithCommonButton>());
		input_comment_field.RegisterInputEvent(() =>
		                                       {
			SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_ENTER1);
			return(comment);
		}
		                                       ,(string _str) => 
		                                       {
			SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_ENTER1);
			// The text is filtered first and the filtered string is verified. On failure a message
			// box is shown and the previous comment stays; on success the filtered text is stored
			// and displayed.
			string filterStr = WordCheckerClient.WordFilter(_str);
			WordCheckerClient  wc_client = new WordCheckerClient();
			
			if(wc_client.Verify(filterStr) == false)
			{
				PartyMessageBox.ShowCommon(TextDataManager.Instance.GetMenuTextData(WordsAndText.MenuTextID.ImproperWordMessage),
				                           () =>
				                           {
					SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_ENTER1);
					//NGだったら何もしない
				});
				return;
			}
			
			comment = filterStr;
			set_text(PATH_COMMENT_VALUE_TEXT, comment);
		}
		);
	}

	public override string PATH { get { return("Recruitment/PanelRecruitment"); } }

	/// <summary>
	/// Enables the three input fields and redraws level, member limit, password mark and comment
	/// from the stored values. The purpose text is not redrawn here; it keeps whatever the picker
	/// last set.
	/// </summary>
	public override void AllShow()
	{
		base.AllShow();
		input_level_min_field.SetActive(true);
		input_member_field.SetActive(true);
		input_comment_field.SetActive(true);
		
		// 値を反映
		set_text(PATH_LEVELLIMITMIN_VALUE_TEXT, level_limit.ToString());
		set_text(PATH_MEMBERLIMITMAX_VALUE_TEXT, member_limit.ToString());
		// パスワード画像を表示/非表示（パスワードチェックに応じて）
		if(password == true)
		{
			Show(PATH_PASSWORDCHECK_IMAGE);
		}
		else
		{
			Hide(PATH_PASSWORDCHECK_IMAGE);
		}
		set_text(PATH_COMMENT_VALUE_TEXT, comment);
	}

	/// <summary>
	/// Disables the input fields and closes any open purpose picker along with the base hiding.
	/// </summary>
	public override void AllHide()
	{
		base.AllHide();
		input_level_min_field.SetActive(false);
		input_member_field.SetActive(false);
		input_comment_field.SetActive(false);
		if(ui_purpose_select != null)
		{
			ui_purpose_select.AllHide();
			ui_purpose_select = null;
		}
	}

	private void on_input_purpose()
	{
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_ENTER1);
		// The picker is created on the grandparent of the root object. Confirming stores the
		// purpose as an int and updates its text; cancelling only plays the cancel sound. Either
		// way the picker is hidden and released.
		ui_purpose_select = new PartyMenuUiPurposeSelect(root_object.transform.parent.parent.gameObject, (_enter, _purpose) =>
		                                                 {  
			// 変更あり
			if(_enter == true)
			{
				SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_ENTER1);
				purpose = (int)_purpose;
				set_text(PATH_PURPOSE_VALUE_TEXT, GetPurposeText(_purpose));
			}
			else
			{
				SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_CANCEL1);
			}
			ui_purpose_select.AllHide();
			ui_purpose_select = null;
		});
		ui_purpose_select.AllShow();
	}
	
	// パスワードボタンを押したらパスワードあり or のパスワード画像を更新するコールバック
	private void on_input_password()
	{
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_ENTER1);
		// Flips the flag, then shows the check image only while it is set.
		password = ((password == true) ? false : true);
		
		// パスワード画像を表示/非表示（パスワードチェックに応じて）
		if(password == true)
		{
			Show(PATH_PASSWORDCHECK_IMAGE);
		}
		else
		{
			Hide(PATH_PASSWORDCHECK_IMAGE);
		}
	}

	/// <summary>
	/// A snapshot of the current form values; Password here is the bool flag rather than a text.
	/// </summary>
	public PartyRegisterReq	MakePartyRegisterReq()
	{
		return(new PartyRegisterReq()
		{
			MinLevel = level_limit,
			MaxMemberNum = member_limit,
			Intention = purpose,
			Comment = comment,
			Password = password
		}
		);
	}
}
