/*
 * Runs the party user settings panel, where the player chooses whether to answer party invitations
 * and edits an automatic message of at most 32 characters. Two fields hold the working values. The
 * constructor gives them defaults and AllShow reloads them from PlayerPrefsManager. The radio
 * button, the text input and the Default button change them. Only the Enter button saves them and
 * sends the invitation setting through PartyCommManager.
 */
using Geo.Common.Packet;
using UnityEngine;

/// <summary>
/// ユーザー設定パネル表示.
/// </summary>
public class PartyMenuUiUserSetting : PartyMenuUiBase
{
	private const string PATH_TITLE_TEXT = "Title/Text";

	private const string NAME_RADIOBUTTON_INVITATION_ANSWER = "InvitationAnswer/RadioButton";
	private const string NAME_BUTTON_INVITATION_ANSWER_LABEL_TEXT = "InvitationAnswer/Label/Text";
	private const string NAME_BUTTON_INVITATION_ANSWER_ON_TEXT = "InvitationAnswer/RadioButton/ButtonOn/Text";
	private const string NAME_BUTTON_INVITATION_ANSWER_OFF_TEXT = "InvitationAnswer/RadioButton/ButtonOff/Text";

	private const string NAME_RADIOBUTTON_INVITATION_ANSWER_ON = "ButtonOn";
	private const string NAME_RADIOBUTTON_INVITATION_ANSWER_OFF = "ButtonOff";

	private const string NAME_AUTOMESSAGE_VALUE_BACK = "AutoMessage/Value/Back";
	private const string NAME_BUTTON_DEFAULT = "ButtonDefault";
	private const string NAME_BUTTON_ENTER = "ButtonEnter";
	private const string NAME_AUTOMESSAGE_LABEL_TEXT = "AutoMessage/Label/Text";
	private const string NAME_AUTOMESSAGE_VAULE_TEXT = "AutoMessage/Value/Text";
	private const string NAME_AUTOMESSAGE = "AutoMessage";

	private TextInputFieldWithCommonButton input_auto_message_field;

	/// <summary>
	/// Working copies edited by the panel; they are saved only in on_enter.
	/// </summary>
	private bool invitation_answer_on;
	private string auto_message;

	/// <summary>
	/// コンストラクタ.
	/// </summary>
	/// <param name="_parent_gameobject">親ゲームオブジェクト</param>
	public PartyMenuUiUserSetting(GameObject _parent_gameobject)
		: base(_parent_gameobject)
	{
		set_text(PATH_TITLE_TEXT, Singleton<TextDataManager>.Instance.GetPartyMenuTextData(WordsAndText.PartyMenuID.MenuPartySetting));
		set_text(NAME_BUTTON_INVITATION_ANSWER_LABEL_TEXT, Singleton<TextDataManager>.Instance.GetPartyMenuTextData(WordsAndText.PartyMenuID.MenuInvitationAnswerLabel));
		make_radio_button(NAME_RADIOBUTTON_INVITATION_ANSWER);
		set_text(NAME_BUTTON_INVITATION_ANSWER_ON_TEXT, Singleton<TextDataManager>.Instance.GetPartyMenuTextData(WordsAndText.PartyMenuID.MenuInvitationAnswerOn));
		set_text(NAME_BUTTON_INVITATION_ANSWER_OFF_TEXT, Singleton<TextDataManager>.Instance.GetPartyMenuTextData(WordsAndText.PartyMenuID.MenuInvitationAnswerOff));

		set_text(NAME_AUTOMESSAGE_LABEL_TEXT, Singleton<TextDataManager>.Instance.GetPartyMenuTextData(WordsAndText.PartyMenuID.MenuAutoMessageLabel));

		make_button(NAME_BUTTON_DEFAULT, Singleton<TextDataManager>.Instance.GetPartyMenuTextData(WordsAndText.PartyMenuID.MenuDefualt), "Text");
		make_button(NAME_BUTTON_ENTER, Singleton<TextDataManager>.Instance.GetPartyMenuTextData(WordsAndText.PartyMenuID.MenuEnter), "Text");

		auto_message = Singleton<TextDataManager>.Instance.GetPartyMenuTextData(WordsAndText.PartyMenuID.CommonDefaultComment);
		set_text(NAME_AUTOMESSAGE_VAULE_TEXT, auto_message);

		input_auto_message_field = get_gameobject(NAME_AUTOMESSAGE_VALUE_BACK).GetComponent<TextInputFieldWithCommonButton>();
		input_auto_message_field.SetActive(true);
		// The first delegate supplies the current auto_message, so the input starts from the text
		// already set.
		input_auto_message_field.RegisterInputEvent(() => auto_message, (string _str) =>
		{
			//コメント文字置換＋不適切チェック
			string set_comment = WordCheckerClient.WordFilter(_str);

			//半角
			if (32 < set_comment.Length)
			{
				// Filtered text longer than 32 characters is cut to its first 32, so a
				// 40-character entry keeps characters 0 to 31.
				set_comment = set_comment.Remove(32);
			}

			WordCheckerClient checker = new WordCheckerClient();
			// Verification runs on the filtered and already shortened text; on failure a message
			// box is shown and auto_message keeps its old value.
			if (!checker.Verify(set_comment))
			{
				PartyMessageBox.ShowCommon(Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.ImproperWordMessage), () =>
				{
					return;
				});
				return;
			}

			auto_message = set_comment;
			set_text(NAME_AUTOMESSAGE_VAULE_TEXT, auto_message);
		});

		// This default holds only until AllShow, which overwrites it with the saved value.
		invitation_answer_on = true;
	}

	/// <summary>
	/// パス取得.
	/// </summary>
	public override string PATH { get { return "PanelUserSetting"; } }


	public override void AllShow()
	{
		base.AllShow();

		// Values are read again on every show, so edits left unsaved when the panel was last
		// hidden are discarded.
		invitation_answer_on = Singleton<PlayerPrefsManager>.Instance.GetPartyData_InvitationAnswer();
		auto_message = Singleton<PlayerPrefsManager>.Instance.GetPartyData_AutoMessage();

		set_text(NAME_AUTOMESSAGE_VAULE_TEXT, auto_message);

		SetButtonCallback(NAME_BUTTON_ENTER, on_enter);
		SetButtonCallback(NAME_BUTTON_DEFAULT, on_default);

		// The radio selection is set from the loaded value before the change callback is
		// registered.
		update_radio_button();
		SetRadioButtonCallback(NAME_RADIOBUTTON_INVITATION_ANSWER, (string _name) =>
		{
			// Any name other than ButtonOn counts as off.
			if (_name == NAME_RADIOBUTTON_INVITATION_ANSWER_ON)
			{
				invitation_answer_on = true;
			}
			else
			{
				invitation_answer_on = false;
			}
		});
	}

	public override void AllHide()
	{
		base.AllHide();
	}

	/// <summary>
	/// 決定ボタンコールバック.
	/// </summary>
	/// <param name="_button">参照ボタン</param>
	private void on_enter(CommonButton _button)
	{
		// Registers on_enter again on the enter button each time it fires, as on_default does for
		// its own button.
		SetButtonCallback(NAME_BUTTON_ENTER, on_enter);

		// The local save happens before the request, so the preference is kept even if the request
		// later fails.
		Singleton<PlayerPrefsManager>.Instance.SavePartyData(invitation_answer_on, auto_message);

		// ECD2016.
		int answer = invitation_answer_on ? 0 : 1;
		// The request sends 0 when invitations are answered and 1 when they are not; a null
		// packet, or one that does not convert to PartyRequestRes, ends the handler with no
		// message.
		SingletonDeletable<PartyCommManager>.Instance.RequestDenySetting(answer, (PartyRes _res_packet) =>
		{
			if (null == _res_packet)
			{
				return;
			}

			PartyRequestRes res = _res_packet.CreatePartyPacket<PartyRequestRes>();
			if (null == res)
			{
				return;
			}

			// 成功処理はこっちで出さないからメッセージ出す.
			if (res.Result != 0)
			{
				// Only a non-zero result is shown; success shows nothing here.
				PartyMessageBox.ShowReceiveCommon(res.Result, () =>
				{
					return;
				});
			}
		});
	}

	/// <summary>
	/// デフォルトボタンコールバック.
	/// </summary>
	/// <param name="_button">参照ボタン</param>
	private void on_default(CommonButton _button)
	{
		// Default only resets the working values and the display, and nothing is saved until Enter
		// is pressed.
		invitation_answer_on = true;
		update_radio_button();

		auto_message = Singleton<TextDataManager>.Instance.GetPartyMenuTextData(WordsAndText.PartyMenuID.CommonDefaultComment);
		set_text(NAME_AUTOMESSAGE_VAULE_TEXT, auto_message);

		SetButtonCallback(NAME_BUTTON_DEFAULT, on_default);
	}

	/// <summary>
	/// Maps the flag to the ButtonOn or ButtonOff name and selects that name in the radio group.
	/// </summary>
	private void update_radio_button()
	{
		string set_name;
		if (invitation_answer_on)
		{
			set_name = NAME_RADIOBUTTON_INVITATION_ANSWER_ON;
		}
		else
		{
			set_name = NAME_RADIOBUTTON_INVITATION_ANSWER_OFF;
		}
		SetRadioButtonSelect(NAME_RADIOBUTTON_INVITATION_ANSWER, set_name);
	}
}
