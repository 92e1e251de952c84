/*
 * Runs the confirmation dialogs for re-ordering a mission, and raises isFinish once the dialog
 * chain reaches an end. The first dialog's Yes button sends the order request; its No button opens
 * a dispose dialog, whose No button reopens the first dialog and whose Yes button sends a dispose
 * request. The chain ends on a successful order, on a dispose, or on closing the order-failure
 * dialog. is_only_yes, set by ShowMissionAgainMessageBox, hides the first dialog's No button, and
 * callers can poll isFinish to learn when the flow is done.
 */
using UnityEngine;
using Geo.Common;

/// <summary>
/// 課題強制開始制御.
/// </summary>
public class ForceMissionStart
{
    /// <summary>
    /// 完了終了フラグ.
    /// </summary>
    public bool isFinish { get; private set; }
    /// <summary>
    /// 課題強制開始時開始処理(決めるボタンのみの処理生成版)呼び出し.
    /// </summary>
    /// <param name="_receiving_mission_id"></param>
    /// <param name="_is_only_yes"></param>
    public void ShowMissionAgainMessageBox(int _receiving_mission_id, bool _is_only_yes)
    {
        // Reset before the dialog opens, so a polling caller sees false until one of the ending
        // paths runs.
        isFinish = false;
        is_only_yes = _is_only_yes;
        show_mission_agein_message_box(_receiving_mission_id);
    }

    /// <summary>
    /// Read each time the first dialog is built, including when it is reopened from the dispose
    /// dialog.
    /// </summary>
    private bool is_only_yes = false;

    /// <summary>
    /// 課題オーダー.
    /// </summary>
    public bool KickMissionOrder(int _mission_id, System.Action<bool> _receive_action, System.Action _receive_fail_button_action)
    {
        // Asks MissionManager to order the mission with state StartStoryPart, routing its results
        // to this class's own success and failure handlers, and returns MissionOrderReq's result.
        MissionProgress.MissionState update_state = MissionProgress.MissionState.StartStoryPart;

        return SingletonMonoBehaviour<MissionManager>.Instance.MissionOrderReq(_mission_id,
            this.on_mission_receive_action, this.on_mission_order_failure_button, update_state);
    }
    /// <summary>
    /// 課題強制開始時チェックメッセージボックスを生成する.
    /// </summary>
    /// <param name="_receiving_mission_id"></param>
    private void show_mission_agein_message_box(int _receiving_mission_id)
    {
        ParamMessageBox param = new ParamMessageBox();

        // 「いいえ」ボタンはオンリーYes以外でのみ表示
        param.AddButtonParamater(Singleton<TextDataManager>.Instance.GetChoiceText(WordsAndText.ChoiceTextID.No), !is_only_yes, delegate ()
        {
            // No leads to the dispose confirmation rather than ending the flow.
            this.show_mission_dispose_message_box(_receiving_mission_id);

            //「いいえ」ボタンが押されたときのSEに変更.
            SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_CANCEL1);
        });

        // Yes is always shown, so a dialog with only Yes cannot be declined.
        param.AddButtonParamater(Singleton<TextDataManager>.Instance.GetChoiceText(WordsAndText.ChoiceTextID.Yes), true, delegate ()
        {
            this.KickMissionOrder(_receiving_mission_id, this.on_mission_receive_action, this.on_mission_order_failure_button);
            //「はい」ボタンが押されたときのSE
            SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_ENTER1);
        });

        // The chapter number is formatted into the chapter label, and that label and the mission
        // name are then formatted into the re-order message.
        int mission_chapter_number = Singleton<MissionDataManager>.Instance.GetChapterNumber(_receiving_mission_id);

        string chapter_text = string.Format(Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.Mission_Chapter), mission_chapter_number);
        string sText = string.Format(
            Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.Mission_MessageReOrder),
            chapter_text,
            Singleton<MissionDataManager>.Instance.GetMissionName(_receiving_mission_id));
        param.SetParameters(MessageBoxType.Selections2, sText, true, ParamMessageBox.AlphaStrength.LIGHT);
        param.SetOverwrite(ParamMessageBox.OverwriteMode.Enable);
        // UI生成.
        SingletonMonoBehaviour<MessageBoxManager>.Instance.CreateMessageBox(param);
    }

    /// <summary>
    /// 課題受注成功時の処理.
    /// </summary>
    private void on_mission_receive_action(bool _is_success)
    {
        // A false result does nothing here, and isFinish stays false.
        if (_is_success == true)
        {
			// ミッションスタート UI生成.
			if(SingletonDeletableMonoBehaviour<MainMenuManager>.IsEntityInstance)
			{
				// The mission start UI is raised only while a main menu instance exists.
				SingletonDeletableMonoBehaviour<MainMenuManager>.Instance.OnMissionStart();
			}

			//「課題開始」の案内SE
			SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_START3);

            this.on_finish_menu();
        }
    }

    /// <summary>
    /// 課題破棄チェックメッセージボックスを生成する.
    /// </summary>
    /// <param name="_mission_id"></param>
    private void show_mission_dispose_message_box(int _mission_id)
    {
        ParamMessageBox param = new ParamMessageBox();

        // 「いいえ」ボタンを押下した時の処理デリゲート登録処理.
        param.AddButtonParamater(Singleton<TextDataManager>.Instance.GetChoiceText(WordsAndText.ChoiceTextID.No), true, delegate ()
        {
            // No in the dispose dialog goes back to the re-order dialog, so the two dialogs can
            // alternate any number of times.
            this.show_mission_agein_message_box(_mission_id);

            //「いいえ」ボタンが押されたときのSEに変更.
            SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_CANCEL1);
        });

        // 「はい」ボタンを押下した時の処理デリゲート登録処理.
        param.AddButtonParamater(Singleton<TextDataManager>.Instance.GetChoiceText(WordsAndText.ChoiceTextID.Yes), true, delegate ()
        {
            // The dispose request is sent and the flow is marked finished at once, without waiting
            // for a reply.
            SingletonMonoBehaviour<MissionCommManager>.Instance.MissionDisposeReq(_mission_id);
            //「はい」ボタンが押されたときのSE
            SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_ENTER1);
            this.on_finish_menu();
        });

        string sText = Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.Mission_MessageDispose);
        param.SetParameters(MessageBoxType.Selections2, sText, true, ParamMessageBox.AlphaStrength.LIGHT);
        param.SetOverwrite(ParamMessageBox.OverwriteMode.Enable);
        // UI生成.
        SingletonMonoBehaviour<MessageBoxManager>.Instance.CreateMessageBox(param);
    }

    /// <summary>
    /// 課題受注失敗時の処理.
    /// </summary>
    private void on_mission_order_failure_button()
    {
        ParamMessageBox param = new ParamMessageBox();

        // A single Close button; closing it is the only way this failure path ends the flow.
        param.AddButtonParamater(Singleton<TextDataManager>.Instance.GetChoiceText(WordsAndText.ChoiceTextID.Close), true, delegate ()
        {
            //「はい」ボタンが押されたときのSE
            SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_ENTER1);
            this.on_finish_menu();
        });

        string sText = Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.Mission_ErrorReOrder);
        param.SetParameters(MessageBoxType.Selections1, sText, true, ParamMessageBox.AlphaStrength.LIGHT);
        param.SetOverwrite(ParamMessageBox.OverwriteMode.Enable);
        // UI生成.
        SingletonMonoBehaviour<MessageBoxManager>.Instance.CreateMessageBox(param);
    }

    /// <summary>
    /// 課題強制開始の演出終了通知.
    /// </summary>
    private void on_finish_menu()
    {
        isFinish = true;
    }

}
