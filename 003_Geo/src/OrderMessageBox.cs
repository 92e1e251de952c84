/*
 * Builds and shows the order menu's standard message boxes through MessageBoxManager. The public
 * entry points pick the text (a caller message, or for ShowReceiveCommon a success text or a text
 * looked up from the result code) and the button labels. They then hand a ParamMessageBox from
 * create_one_select_message_parameter or create_two_select_message_parameter to CreateMessageBox.
 * Every button handler plays the enter sound first and then calls the caller's callback if one was
 * given, so null callbacks are allowed. A separate pair of helpers shows queued boxes one at a
 * time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Geo.Common.GameParameter;
using WordsAndText;

public static class OrderMessageBox
{
    /// <summary>
    /// The argument is true when another queued box was shown and false when the queue was empty.
    /// </summary>
    public delegate void FinishCallback(bool is_continue);

    public static void ShowSelectCommon(
                                    string _message,
                                    GeneralWindowButtonManager.OnGeneralWindowButton _finish_callback_yes,
                                    GeneralWindowButtonManager.OnGeneralWindowButton _finish_callback_no)
    {
        // Labels are looked up at call time from TextDataManager's choice texts.
        string yes_button_text = TextDataManager.Instance.GetChoiceText(ChoiceTextID.Yes);
        string no_button_text = TextDataManager.Instance.GetChoiceText(ChoiceTextID.No);

        // No is added as the first button and Yes as the second; only the second is added with
        // true as the last AddButtonParamater argument.
        ParamMessageBox param = create_two_select_message_parameter(
                                                                _message,
                                                                no_button_text,
                                                                () =>
                                                                {
                                                                    SoundManager.Instance.PlayOneShotSE(SoundManager.SE_SYS_ENTER1);

                                                                    if (_finish_callback_no != null)
                                                                    {
                                                                        _finish_callback_no();
                                                                    }
                                                                },
                                                                yes_button_text,
                                                                () =>
                                                                {
                                                                    SoundManager.Instance.PlayOneShotSE(SoundManager.SE_SYS_ENTER1);
									
                                                                    if(_finish_callback_yes != null)
                                                                    {
                                                                        _finish_callback_yes();
                                                                    }
                                                                });

        // The box is created at once; the callbacks run later, when a button is pressed.
        MessageBoxManager.Instance.CreateMessageBox(param);
    }

    /// <summary>
    /// _success_text is used only for Success, and its default is empty, so a success box without
    /// it gets an empty message.
    /// </summary>
    public static void ShowReceiveCommon(OrderResultCode _result_code, GeneralWindowButtonManager.OnGeneralWindowButton _finish_callback, string _success_text = "")
    {
        string text = String.Empty;

        switch (_result_code)
        {
            case OrderResultCode.Success:
                text = _success_text;
                break;
            default:
                // Result codes that get_default_text does not list yield an empty message.
                text = get_default_text(_result_code);
                break;
        }

        ParamMessageBox param = create_one_select_message_parameter(
                                                                text,
                                                                TextDataManager.Instance.GetChoiceText(ChoiceTextID.Close),
                                                                () =>
                                                                {
                                                                    SoundManager.Instance.PlayOneShotSE(SoundManager.SE_SYS_ENTER1);
					
                                                                    if (_finish_callback != null)
                                                                    {
                                                                        _finish_callback();
                                                                    }
                                                                });

        MessageBoxManager.Instance.CreateMessageBox(param);
    }

	/// <summary>
	/// Shows the next queued box, if there is one, and then calls the callback with the result.
	/// </summary>
	private static void on_finish_item_get(Queue<ParamMessageBox> _param_queue, FinishCallback _finish_callback)
	{
		bool is_continue = show_message_box_queue(_param_queue);
        if (_finish_callback != null)
        {
            _finish_callback(is_continue);
        }
	}

	private static bool show_message_box_queue(Queue<ParamMessageBox> _param_queue)
	{
		if (_param_queue.Count <= 0)
		{
			return false;
		}

		// Dequeue removes the box from the queue, so each box is shown only once.
		MessageBoxManager.Instance.CreateMessageBox(_param_queue.Dequeue());
		return true;
	}

    private static ParamMessageBox create_one_select_message_parameter(string _message, string _button_name, GeneralWindowButtonManager.OnGeneralWindowButton _finish_callback)
    {
        ParamMessageBox param = new ParamMessageBox();

        // Selections1 matches the single button added below; MIDDLE alpha and a centred text
        // anchor are shared with the two-button form.
        param.SetParameters(MessageBoxType.Selections1, _message, true, ParamMessageBox.AlphaStrength.MIDDLE, TextAnchor.MiddleCenter);
        param.AddButtonParamater(_button_name, true, _finish_callback, true);
        param.SetOverwrite(ParamMessageBox.OverwriteMode.Enable);

        return param;
    }

    private static ParamMessageBox create_two_select_message_parameter(string _message, string _button_name_1, GeneralWindowButtonManager.OnGeneralWindowButton _finish_callback_1, string _button_name_2, GeneralWindowButtonManager.OnGeneralWindowButton _finish_callback_2)
    {
        ParamMessageBox param = new ParamMessageBox();
		
        param.SetParameters(MessageBoxType.Selections2, _message, true, ParamMessageBox.AlphaStrength.MIDDLE, TextAnchor.MiddleCenter);
        param.AddButtonParamater(_button_name_1, true, _finish_callback_1, false);
        param.AddButtonParamater(_button_name_2, true, _finish_callback_2, true);
        param.SetOverwrite(ParamMessageBox.OverwriteMode.Enable);

        return param;
    }

    /// <summary>
    /// Maps each error result code to its order-menu message; the four listed errors each have
    /// their own text ID.
    /// </summary>
    private static string get_default_text(OrderResultCode _result_code)
    {
        string text = string.Empty;

        switch (_result_code)
        {
            // Success has no default text; ShowReceiveCommon handles it before calling here, so
            // this case only keeps it out of the lookups.
            case OrderResultCode.Success:
                break;
            case OrderResultCode.DenyOrderRequest:
                text = TextDataManager.Instance.GetOrderMenuTextData(OrderMenuID.MessageBoxDenyOrderRequest);
                break;
            case OrderResultCode.NotReadyMember:
                text = TextDataManager.Instance.GetOrderMenuTextData(OrderMenuID.MessageBoxNotReadyMember);
                break;
            case OrderResultCode.AlreadyOrder:
                text = TextDataManager.Instance.GetOrderMenuTextData(OrderMenuID.MessageBoxAlreadyOrder);
                break;
            case OrderResultCode.UnknownError:
                text = TextDataManager.Instance.GetOrderMenuTextData(OrderMenuID.MessageBoxUnknownError);
                break;
        }

        return text;
    }

	/// <summary>
	/// Builds the same one-button box as ShowReceiveCommon, but with the caller's message unchanged
	/// and a Close label.
	/// </summary>
	public static void ShowCommon(string _message, GeneralWindowButtonManager.OnGeneralWindowButton _finish_callback)
	{
		ParamMessageBox param = create_one_select_message_parameter(
			_message,
			TextDataManager.Instance.GetChoiceText(ChoiceTextID.Close),
			() =>
			{
				SoundManager.Instance.PlayOneShotSE(SoundManager.SE_SYS_ENTER1);
				
				if (_finish_callback != null)
				{
					_finish_callback();
				}
			});
		
		MessageBoxManager.Instance.CreateMessageBox(param);
	}
}
