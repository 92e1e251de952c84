/*
 * Static helpers that build message box parameters for party screens and hand them to
 * MessageBoxManager. Each public Show method gets its text from TextDataManager. It then builds
 * either a one-button box labelled Close or a two-button box with No as the first button and Yes
 * as the second. ShowReceiveCommon turns a party request result code into text, using the caller's
 * text on success and get_default_text otherwise. The private queue helpers show queued boxes one
 * per call and tell a FinishCallback whether one was shown.
 */
using Geo.Common;
using System.Collections.Generic;
using UnityEngine;

public static class PartyMessageBox
{
	/// <summary>
	/// Receives true when on_finish_item_get displayed another queued box and false when the queue
	/// was empty.
	/// </summary>
	public delegate void FinishCallback(bool is_continue);

	/// <summary>
	/// 招待メッセージボックス.
	/// </summary>
	/// <param name="_player_name"></param>
	/// <param name="_finish_callback"></param>
	public static void ShowInviteRequest(string _player_name, GeneralWindowButtonManager.OnGeneralWindowButton _finish_callback_yes, GeneralWindowButtonManager.OnGeneralWindowButton _finish_callback_no)
	{
		// The player name fills the placeholder of the invite request text.
		string message = string.Format(Singleton<TextDataManager>.Instance.GetPartyMenuTextData(WordsAndText.PartyMenuID.MessageBoxInviteRequest), _player_name);

		string button_yes = Singleton<TextDataManager>.Instance.GetChoiceText(WordsAndText.ChoiceTextID.Yes);
		string button_no = Singleton<TextDataManager>.Instance.GetChoiceText(WordsAndText.ChoiceTextID.No);

		// No is passed as the first button and Yes as the second, matching the parameter order of
		// create_two_select_message_parameter.
		var param_message_box = create_two_select_message_parameter(message, button_no, _finish_callback_no, button_yes, _finish_callback_yes);
		SingletonMonoBehaviour<MessageBoxManager>.Instance.CreateMessageBox(param_message_box);
	}

	public static void ShowLeaderFieldJump(FieldId _field_id, GeneralWindowButtonManager.OnGeneralWindowButton _finish_callback_yes, GeneralWindowButtonManager.OnGeneralWindowButton _finish_callback_no)
	{
		//ボタン名
		string button_yes = Singleton<TextDataManager>.Instance.GetChoiceText(WordsAndText.ChoiceTextID.Yes);
		string button_no = Singleton<TextDataManager>.Instance.GetChoiceText(WordsAndText.ChoiceTextID.No);
		//文章整形
		string field_text = null;
		// An invalid field id is shown as the briefing menu text instead of a field name.
		if (_field_id == FieldId.InvalidFieldId)
		{
			field_text = Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.BriefingMenu);
		}
		else
		{
			// The field name is found in two steps: the field set id gives a model id through
			// FieldDataManager, and that model id gives the name text.
			ushort field_set = _field_id.FieldSetId;
			FieldModelId field_model_id = Singleton<FieldDataManager>.Instance.GetFieldModelId(field_set);
			field_text = Singleton<TextDataManager>.Instance.GetFieldNameText(field_model_id);
		}
		// The chosen place name fills the placeholder of the leader field jump text.
		string message = string.Format(Singleton<TextDataManager>.Instance.GetPartyMenuTextData(WordsAndText.PartyMenuID.MessageBoxLeaderFieldJump), field_text);

		var param_message_box = create_two_select_message_parameter(message, button_no, _finish_callback_no, button_yes, _finish_callback_yes);
		SingletonMonoBehaviour<MessageBoxManager>.Instance.CreateMessageBox(param_message_box);
	}

	/// <summary>
	/// 選択メッセージ表示.
	/// </summary>
	/// <param name="_message">メッセージ</param>
	public static void ShowSelectCommon(string _message, GeneralWindowButtonManager.OnGeneralWindowButton _finish_callback_yes, GeneralWindowButtonManager.OnGeneralWindowButton _finish_callback_no)
	{
		//ボタン名
		string button_yes = Singleton<TextDataManager>.Instance.GetChoiceText(WordsAndText.ChoiceTextID.Yes);
		string button_no = Singleton<TextDataManager>.Instance.GetChoiceText(WordsAndText.ChoiceTextID.No);

		// Same two-button layout as the invite box, with the caller's message used unchanged.
		var param_message_box = create_two_select_message_parameter(_message, button_no, _finish_callback_no, button_yes, _finish_callback_yes);
		SingletonMonoBehaviour<MessageBoxManager>.Instance.CreateMessageBox(param_message_box);
	}

	/// <summary>
	/// 成功したメッセージを出す.
	/// </summary>
	/// <param name="_result_code">応答コード.</param>
	/// <param name="_success_text">成功テキスト.</param>
	public static void ShowReceiveCommon(GameParameter.RequestPartyResultCode _result_code, GeneralWindowButtonManager.OnGeneralWindowButton _finish_callback, string _success_text = "")
	{
		// Success shows _success_text, which defaults to an empty string, so a success call
		// without text opens a box with no message; every other code goes through
		// get_default_text.
		string message = string.Empty;
		switch (_result_code)
		{
			case GameParameter.RequestPartyResultCode.Success:
				message = _success_text;
				break;
			default:
				message = get_default_text(_result_code);
				break;
		}
		// The box has one Close button, which runs _finish_callback.
		var param_message_box = create_one_select_message_parameter(message, Singleton<TextDataManager>.Instance.GetChoiceText(WordsAndText.ChoiceTextID.Close), _finish_callback);
		SingletonMonoBehaviour<MessageBoxManager>.Instance.CreateMessageBox(param_message_box);
	}

	/// <summary>
	/// メッセージ終了時のコールバック.
	/// </summary>
	/// <param name="param_queue"></param>
	/// <param name="finish_callback"></param>
	private static void on_finish_item_get(Queue<ParamMessageBox> _param_queue, FinishCallback _finish_callback)
	{
		// The next queued box is shown before the callback runs, so the callback learns whether
		// another box is now open.
		bool is_continue = show_message_box_queue(_param_queue);

		if (null != _finish_callback)
		{
			_finish_callback(is_continue);
		}
	}

	/// <summary>
	/// メッセージボックスのキューを展開する.
	/// </summary>
	/// <param name="_param_queue"></param>
	/// <returns></returns>
	private static bool show_message_box_queue(Queue<ParamMessageBox> _param_queue)
	{
		// An empty queue shows nothing and returns false; otherwise exactly one entry is dequeued
		// and shown per call.
		if (0 >= _param_queue.Count)
		{
			return false;
		}

		var mm = SingletonMonoBehaviour<MessageBoxManager>.Instance;
		mm.CreateMessageBox(_param_queue.Dequeue());

		return true;
	}

	/// <summary>
	/// 単体選択ボタン用メッセージボックスパラメータ設定.
	/// </summary>
	/// <param name="_message"></param>
	/// <param name="_button_name"></param>
	/// <param name="_finish_callback"></param>
	/// <returns></returns>
	private static ParamMessageBox create_one_select_message_parameter(string _message, string _button_name, GeneralWindowButtonManager.OnGeneralWindowButton _finish_callback)
	{
		ParamMessageBox param = new ParamMessageBox();

		// One-button box with its text centred.
		param.SetParameters(MessageBoxType.Selections1, _message, true, ParamMessageBox.AlphaStrength.MIDDLE, TextAnchor.MiddleCenter);
		// The single button gets true as the last AddButtonParamater argument.
		param.AddButtonParamater(_button_name, true, _finish_callback, true);
		// Overwrite mode is enabled for every box built here, whether it has one button or two.
		param.SetOverwrite(ParamMessageBox.OverwriteMode.Enable);

		return param;
	}

	/// <summary>
	/// 二択ボタン用メッセージボックスパラメータ設定.
	/// </summary>
	/// <param name="_message"></param>
	/// <param name="_button_name_1"></param>
	/// <param name="_finish_callback_1"></param>
	/// <param name="_button_name_2"></param>
	/// <param name="_finish_callback_2"></param>
	/// <returns></returns>
	private static ParamMessageBox create_two_select_message_parameter(string _message, string _button_name_1, GeneralWindowButtonManager.OnGeneralWindowButton _finish_callback_1, string _button_name_2, GeneralWindowButtonManager.OnGeneralWindowButton _finish_callback_2)
	{
		ParamMessageBox param = new ParamMessageBox();

		// Same settings as the one-button helper except for the box type.
		param.SetParameters(MessageBoxType.Selections2, _message, true, ParamMessageBox.AlphaStrength.MIDDLE, TextAnchor.MiddleCenter);
		// The first button gets false as the last AddButtonParamater argument and the second gets
		// true, so in every two-choice box from this class that flag is on the Yes button.
		param.AddButtonParamater(_button_name_1, true, _finish_callback_1, false);
		param.AddButtonParamater(_button_name_2, true, _finish_callback_2, true);
		param.SetOverwrite(ParamMessageBox.OverwriteMode.Enable);

		return param;
	}

	/// <summary>
	/// Maps each known result code to its party menu text; codes that are not listed get the same
	/// unknown-error text as UnknownError.
	/// </summary>
	private static string get_default_text(GameParameter.RequestPartyResultCode _result_code)
	{
		string text = string.Empty;

		switch (_result_code)
		{
			case GameParameter.RequestPartyResultCode.Success:
				text = Singleton<TextDataManager>.Instance.GetPartyMenuTextData(WordsAndText.PartyMenuID.MessageBoxInviteSuccess);
				break;
			case GameParameter.RequestPartyResultCode.DenyPartyRequest:
				text = Singleton<TextDataManager>.Instance.GetPartyMenuTextData(WordsAndText.PartyMenuID.MessageBoxInviteDenyPartyRequest);
				break;
			case GameParameter.RequestPartyResultCode.FullPartyList:
				text = Singleton<TextDataManager>.Instance.GetPartyMenuTextData(WordsAndText.PartyMenuID.MessageBoxInviteFullPartyList);
				break;
			case GameParameter.RequestPartyResultCode.Blacklisted:
				text = Singleton<TextDataManager>.Instance.GetPartyMenuTextData(WordsAndText.PartyMenuID.MessageBoxInviteBlacklisted);
				break;
			case GameParameter.RequestPartyResultCode.RequestAlready:
				text = Singleton<TextDataManager>.Instance.GetPartyMenuTextData(WordsAndText.PartyMenuID.MessageBoxInviteRequestAlready);
				break;
			case GameParameter.RequestPartyResultCode.AlreadyParty:
				text = Singleton<TextDataManager>.Instance.GetPartyMenuTextData(WordsAndText.PartyMenuID.MessageBoxInviteAlreadyParty);
				break;
			case GameParameter.RequestPartyResultCode.NoSuchParty:
				text = Singleton<TextDataManager>.Instance.GetPartyMenuTextData(WordsAndText.PartyMenuID.MessageBoxInviteNoSuchParty);
				break;
			case GameParameter.RequestPartyResultCode.DenySuccess:
				text = Singleton<TextDataManager>.Instance.GetPartyMenuTextData(WordsAndText.PartyMenuID.MessageBoxDenySuccess);
				break;
			case GameParameter.RequestPartyResultCode.UnknownError:
				text = Singleton<TextDataManager>.Instance.GetPartyMenuTextData(WordsAndText.PartyMenuID.MessageBoxUnknownError);
				break;
			case GameParameter.RequestPartyResultCode.MailDeleteError:
				text = Singleton<TextDataManager>.Instance.GetPartyMenuTextData(WordsAndText.PartyMenuID.MessageBoxMailDeleteError);
				break;
			case GameParameter.RequestPartyResultCode.WrongPassword:
				text = Singleton<TextDataManager>.Instance.GetPartyMenuTextData(WordsAndText.PartyMenuID.MessageBoxWrongPassword);
				break;
			case GameParameter.RequestPartyResultCode.NoSuchMail:
				text = Singleton<TextDataManager>.Instance.GetPartyMenuTextData(WordsAndText.PartyMenuID.MessageBoxNoSuchMail);
				break;
			default:
				text = Singleton<TextDataManager>.Instance.GetPartyMenuTextData(WordsAndText.PartyMenuID.MessageBoxUnknownError);
				break;
		}

		return text;
	}

	/// <summary>
	/// 選択メッセージ表示.
	/// </summary>
	/// <param name="_message">メッセージ</param>
	public static void ShowCommon(string _message, GeneralWindowButtonManager.OnGeneralWindowButton _finish_callback)
	{
		// Same one-button Close box as ShowReceiveCommon, but with the caller's message used
		// unchanged.
		var param_message_box = create_one_select_message_parameter(_message, Singleton<TextDataManager>.Instance.GetChoiceText(WordsAndText.ChoiceTextID.Close), _finish_callback);
		SingletonMonoBehaviour<MessageBoxManager>.Instance.CreateMessageBox(param_message_box);
	}
}
