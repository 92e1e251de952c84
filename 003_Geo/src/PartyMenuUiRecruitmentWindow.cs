/*
 * Fills and runs a popup that shows one recruiting party's details before the player joins it. The
 * constructor hides the popup at once and fills every fixed label from TextDataManager. SetContent
 * later fills the value fields from a PartyListData. AllShow activates the root, shows the popup,
 * turns off the virtual stick, binds the close button and registers with WindowFocusManager;
 * AllHide deactivates the root and unregisters. Closing by the close button or by OnEscape only
 * reports false through the callback given to SetFinishCallback, and the window does not hide
 * itself.
 */
using UnityEngine;

/// <summary>
/// 募集ウィンドウ表示.
/// </summary>
public class PartyMenuUiRecruitmentWindow : PartyMenuUiBase, IWindow
{
	const string PATH_TITLE_CLOSE = "PopUp/Title/Close";
	const string PATH_TITLE_TEXT = "PopUp/Title/Text";

	const string PATH_LEADER_LABEL_TEXT = "PopUp/Leader/Label/Text";
	const string PATH_LEADER_VALUE_TEXT = "PopUp/Leader/Value/Text";

	const string PATH_LEVEL_LABEL_TEXT = "PopUp/Level/Label/Text";
	const string PATH_LEVEL_VALUE_TEXT = "PopUp/Level/Value/Text";

	const string PATH_SEVER_LABEL_TEXT = "PopUp/Sever/Label/Text";
	const string PATH_SEVER_VALUE_TEXT = "PopUp/Sever/Value/Text";

	const string PATH_SKILL_ROOT = "PopUp/Skill";
	const string PATH_SKILL_LABEL_TEXT = "PopUp/Skill/Label/Text";
	const string PATH_SKILL_VALUE_TEXT = "PopUp/Skill/Value/Text";

	const string PATH_LVLIMITMAX_LABEL_TEXT = "PopUp/LvLimitMax/Label/Text";
	const string PATH_LVLIMITMAX_VALUE_TEXT = "PopUp/LvLimitMax/Value/Text";

	const string PATH_PASSWORD_LABEL_TEXT = "PopUp/Password/Label/Text";
	const string PATH_PASSWORD_VALUE_TEXT = "PopUp/Password/Value/Text";
	const string PATH_TARGET_ROOT = "PopUp/Target";
	const string PATH_TARGET_LABEL_TEXT = "PopUp/Target/Label/Text";
	const string PATH_TARGET_VALUE_TEXT = "PopUp/Target/Value/Text";

	const string PATH_COMMENT_LABEL_TEXT = "PopUp/Comment/Label/Text";
	const string PATH_COMMENT_VALUE_TEXT = "PopUp/Comment/Value/Text";

	public const string NAME_BUTTON_JOIN = "PopUp/ButtonRecruit";

	private PopUpWindow common_popup;
	private System.Action<bool> callback_finish;
	private TextInputFieldWithCommonButton input_password_field;

	/// <summary>
	/// コンストラクタ.
	/// </summary>
	/// <param name="_parent_gameobject">親ゲームオブジェクト</param>
	public PartyMenuUiRecruitmentWindow(GameObject _parent_gameobject)
		: base(_parent_gameobject)
	{
		// The popup starts hidden with no transition, so nothing shows before AllShow calls Show.
		common_popup = get_gameobject("PopUp").GetComponent<PopUpWindow>();
		common_popup.HideImmediately();

		set_text(PATH_TITLE_TEXT, Singleton<TextDataManager>.Instance.GetPartyMenuTextData(WordsAndText.PartyMenuID.MenuPartyInfo));
		set_text(PATH_LEADER_LABEL_TEXT, Singleton<TextDataManager>.Instance.GetPartyMenuTextData(WordsAndText.PartyMenuID.MenuLeaderEnglish));
		set_text(PATH_LEVEL_LABEL_TEXT, Singleton<TextDataManager>.Instance.GetPartyMenuTextData(WordsAndText.PartyMenuID.MenuLevelEnglish));
		set_text(PATH_SEVER_LABEL_TEXT, Singleton<TextDataManager>.Instance.GetPartyMenuTextData(WordsAndText.PartyMenuID.MenuServerEnglish));

		// When PARTY_TGS_2016 is set the whole skill row is hidden, and SetContent checks the same
		// flag so it never writes into that hidden row.
		if (PartyOption.PARTY_TGS_2016)
		{
			Hide(PATH_SKILL_ROOT);
		}
		else
		{
			set_text(PATH_SKILL_LABEL_TEXT, Singleton<TextDataManager>.Instance.GetPartyMenuTextData(WordsAndText.PartyMenuID.MenuSkillEnglish));
		}

		set_text(PATH_LVLIMITMAX_LABEL_TEXT, Singleton<TextDataManager>.Instance.GetPartyMenuTextData(WordsAndText.PartyMenuID.MenuLV));

		set_text(PATH_PASSWORD_LABEL_TEXT, Singleton<TextDataManager>.Instance.GetPartyMenuTextData(WordsAndText.PartyMenuID.CommonPassword));
		set_text(PATH_TARGET_LABEL_TEXT, Singleton<TextDataManager>.Instance.GetPartyMenuTextData(WordsAndText.PartyMenuID.MenuTargetEnglish));
		set_text(PATH_COMMENT_LABEL_TEXT, Singleton<TextDataManager>.Instance.GetPartyMenuTextData(WordsAndText.PartyMenuID.MenuCommentEnglish));

		// make_button only labels the join button; no press response is bound to it in this class.
		make_button(NAME_BUTTON_JOIN, Singleton<TextDataManager>.Instance.GetPartyMenuTextData(WordsAndText.PartyMenuID.MenuJoin), "Text");

		// The password input component sits on the join button object and is not activated until
		// SetInputPasswordCallback runs.
		input_password_field = get_gameobject(NAME_BUTTON_JOIN).GetComponent<TextInputFieldWithCommonButton>();
	}

	/// <summary>
	/// パス取得.
	/// </summary>
	public override string PATH { get { return "Recruitment/WindowPartyData"; } }

	/// <summary>
	/// 終了コールバック設定.
	/// </summary>
	/// <param name="_callback_finish">終了コールバック</param>
	public void SetFinishCallback(System.Action<bool> _callback_finish)
	{
		callback_finish = _callback_finish;
	}

	/// <summary>
	/// 終了ボタンレスポンス.
	/// </summary>
	private void callback_button_close()
	{
		// If no finish callback has been set, closing does nothing at all.
		if (null == callback_finish)
		{
			return;
		}

		//コールバック
		callback_finish(false);
	}

	/// <summary>
	/// すべて表示.
	/// </summary>
	public override void AllShow()
	{
		root_object.SetActive(true);
		common_popup.Show();

		// 仮想パッド非表示.
		SingletonMonoBehaviour<UIVirtualStick>.Instance.SetControllActive(false);

		// If the close object is not found, the method returns before control is enabled and
		// before the window is registered with WindowFocusManager, so IsEnableControll keeps its
		// previous value.
		GameObject go = get_gameobject(PATH_TITLE_CLOSE);
		if (null == go)
		{
			return;
		}

		CommonButton cb = go.GetComponent<CommonButton>();
		// The close response is bound again on every show rather than once in the constructor.
		cb.SetResponse(new CommonButton.CommonCallback(callback_button_close));

		// IsEnableControll is raised before OpenWindow here and lowered before CloseWindow in
		// AllHide, so the flag already matches the new state when the focus manager is told.
		IsEnableControll = true;
		Singleton<WindowFocusManager>.Instance.OpenWindow(this);
	}

	/// <summary>
	/// すべて非表示.
	/// </summary>
	public override void AllHide()
	{
		root_object.SetActive(false);

		IsEnableControll = false;
		Singleton<WindowFocusManager>.Instance.CloseWindow(this);
	}

	/// <summary>
	/// コンテンツ設定.
	/// </summary>
	/// <param name="_data">パーティー情報</param>
	public void SetContent(PartyListData _data)
	{
		// 番号情報.
		set_text(PATH_LEADER_VALUE_TEXT, _data.PlayerName);
		set_text(PATH_LEVEL_VALUE_TEXT, _data.LeaderLevel.ToString());
		set_text(PATH_SEVER_VALUE_TEXT, _data.ServerId.ToString());
		if (!PartyOption.PARTY_TGS_2016)
		{
			set_text(PATH_SKILL_VALUE_TEXT, Singleton<TextDataManager>.Instance.GetPartyMenuTextData(WordsAndText.PartyMenuID.MenuLeaderEnglish));
		}
		// The minimum level is inserted into the CommonMoreThan format text, so a MinimumLevel of
		// 10 fills its placeholder with "10".
		set_text(PATH_LVLIMITMAX_VALUE_TEXT, string.Format(Singleton<TextDataManager>.Instance.GetPartyMenuTextData(WordsAndText.PartyMenuID.CommonMoreThan), _data.MinimumLevel.ToString()));

		// Only whether a password exists is shown, as the Exist or None text; the password itself
		// is never put on screen.
		if (_data.Password)
		{
			set_text(PATH_PASSWORD_VALUE_TEXT, Singleton<TextDataManager>.Instance.GetPartyMenuTextData(WordsAndText.PartyMenuID.CommonExist));
		}
		else
		{
			set_text(PATH_PASSWORD_VALUE_TEXT, Singleton<TextDataManager>.Instance.GetPartyMenuTextData(WordsAndText.PartyMenuID.CommonNone));
		}

		//目的
		set_text(PATH_TARGET_VALUE_TEXT, GetPurposeText(_data.Purpose));

		//コメント文字置換＋不適切チェック
		string set_comment = WordCheckerClient.WordFilter(_data.Comment);

		// The comment is filtered by WordFilter first and then verified; if verification fails,
		// the improper-word message replaces the whole comment and the filtered text is not shown.
		WordCheckerClient checker = new WordCheckerClient();
		if (!checker.Verify(set_comment))
		{
			set_comment = Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.ImproperWordMessage);
		}

		set_text(PATH_COMMENT_VALUE_TEXT, set_comment);
	}

	/// <summary>
	/// パスワード入力コールバック設定.
	/// </summary>
	/// <param name="_name">部位名</param>
	/// <param name="_callback">コールバック</param>

	public void SetInputPasswordCallback(string _name, System.Action<string> _callback)
	{
		input_password_field.SetActive(true);
		// The first delegate always supplies an empty string, unlike the auto-message field in the
		// user settings panel, which supplies its current text; each entered string goes straight
		// to _callback.
		input_password_field.RegisterInputEvent(() => string.Empty, (string _str) =>
		{
			// A null callback makes the input a no-op.
			if (null != _callback)
			{
				_callback(_str);
			}
		});
	}

	/// <summary>
	/// 操作可能か判定.
	/// </summary>
	/// <value><c>true</c> if this instance is enable controll; otherwise, <c>false</c>.</value>
	public bool IsEnableControll { get; private set; }

	/// <summary>
	/// ウィンドウの優先度.
	/// </summary>
	public WindowPriority Priority { get { return WindowPriority.SubMenuPartyRecruitmentWindow; } }

	/// <summary>
	/// Escape takes the same path as the close button, so it too only reports false to the finish
	/// callback.
	/// </summary>
	public void OnEscape()
	{
		callback_button_close();
	}
}
