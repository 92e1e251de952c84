/*
 * Runs one login bonus presentation as a fixed list of steps chosen from the task type. Initialize
 * fills in and opens the window through the UI connector, builds the step array and sets
 * input_next so that the first Update runs step 0. Each Update runs at most one step, and only
 * while input_next is set. A step starts some UI work, and its completion callback or the
 * next-filter callback sets input_next again so that a later Update runs the following step. The
 * registered finish event fires from the last step, or whenever the index has run past the array.
 */
using UnityEngine;
using System;

/// <summary>
/// ログインボーナス演出タスク.
/// </summary>
public class LoginBonusDisplayTask : ILoginBonusTask
{
	/// <summary>
	/// タスクの「種類」.
	/// </summary>
	public enum TaskType
	{
		/// <summary>
		/// The four types build arrays of the same length that differ only in the first step (slide
		/// in every window and show the begin message, or slide in only the bonus window) and the
		/// sixth step (show the end message, or slide out only the bonus window).
		/// </summary>
		BeginAndEndMessage,
		BeginMessage,
		EndMessage,
		NoMessage,
	}

	/// <summary>
	/// タスクの更新メゾットデリゲート.
	/// </summary>
	private delegate void UpdateTask();

	/// <summary>
	/// タスク終了コールバックデリゲート.
	/// </summary>
	private Action update_finish_event;

	/// <summary>
	/// ログインボーナスの進行マネージャー.
	/// </summary>
	private LoginBonusProcessManager process_manager;
	/// <summary>
	/// ログインボーナスのUI接続クラス.
	/// </summary>
	private LoginBonusUIConnector ui_connector;
	/// <summary>
	/// ログインボーナスの表示パラメータ.
	/// </summary>
	private LoginBonusDisplayParamData display_param;

	// 開かれるウィンドウの種類.
	private LoginBonusUIConnector.WindowType contents_window_type;

	/// <summary>
	/// 入力待ち判定.
	/// </summary>
	private bool input_next;

	/// <summary>
	/// タスク配列.
	/// </summary>
	private UpdateTask[] update_task_array;
	/// <summary>
	/// タスクインデックス.
	/// </summary>
	private int task_index;

	/// <summary>
	/// コンストラクタ.
	/// </summary>
	/// <param name="_process_manager">ログインボーナスの進行マネージャー.</param>
	/// <param name="_ui_connector">ログインボーナスのUI接続クラス.</param>
	public LoginBonusDisplayTask(LoginBonusProcessManager _process_manager, LoginBonusUIConnector _ui_connector)
	{
		process_manager = _process_manager;
		ui_connector = _ui_connector;
	}

	/// <summary>
	/// 初期設定.
	/// </summary>
	/// <param name="_display_param">.</param>
	/// <param name="_task_type">.</param>
	public void Initialize(LoginBonusDisplayParamData _display_param, TaskType _task_type)
	{
		display_param = _display_param;

		ui_connector.SetWindowName(display_param.windowName);
		ui_connector.SetWindowText(display_param.windowType, display_param.windowText);

		// The window type comes from the current display parameters.
		switch (display_param.windowType)
		{
		case LoginBonusUIConnector.WindowType.Cumulative:
			ui_connector.SetCumlativeDaysText(_display_param.tableDay, _display_param.nextTableDay);
			break;
		}

        ui_connector.ActivateWindow(display_param.windowType, display_param.baseWindowIconParams);
		// Registering here means a press on the next filter sets input_next even before any step
		// has registered its own callback.
		ui_connector.RegisterNextFilterCallback(callback_on_button_next_filter);

		setup_tasks(_task_type);
		task_index = 0;
		// Because input_next starts true, the first Update runs step 0 at once, without waiting
		// for input.
		input_next = true;
	}

	/// <summary>
	/// 更新.
	/// </summary>
	public void Update()
	{
		// 入力待ちでなかったら何もしない.
		if (input_next == false)
		{
			// When input_next is set, Update clears it before run_task and advances task_index
			// afterwards. A callback that sets the flag during the step is therefore kept. With
			// BeginAndEndMessage, the seven Updates that find the flag set run indices 0 to 6 in
			// turn.
			return;
		}

		// 入力待ち再設定.
		input_next = false;

		// タスク実行.
		run_task();
		// タスクインデックスを+1.
		task_index++;
	}

	/// <summary>
	/// コールバック追加：タスク終了.
	/// </summary>
	/// <param name="_event">コールバック.</param>
	public void RegisterUpdateFinishEvent(Action _event)
	{
		update_finish_event = _event;
	}

	/// <summary>
	/// コールバック呼び出し：タスク終了.
	/// </summary>
	private void invoke_update_finish_event()
	{
		// コールバックが無効だったら何もしない.
		if (update_finish_event == null)
		{
			return;
		}

		// コールバック呼び出し.
		update_finish_event.Invoke();
	}

	/// <summary>
	/// タスク適用.
	/// </summary>
	/// <param name="_type">タスクの種類</param>
	private void setup_tasks(TaskType _type)
	{
		// タスクの種類によって処理を切り替える.
		switch (_type)
		{
		// If Message.
		case TaskType.BeginAndEndMessage:
			update_task_array = new UpdateTask[]{
				task_slide_in_all_window,
				task_display_login_bonus,
				task_check_mark_animation,
				task_activate_contents_window,
				task_deactivate_contents_window,
				task_end_message,
				task_finish};
			break;
			// If Begin Message.
		case TaskType.BeginMessage:
			update_task_array = new UpdateTask[]{
				task_slide_in_all_window,
				task_display_login_bonus,
				task_check_mark_animation,
				task_activate_contents_window,
				task_deactivate_contents_window,
				task_slide_out_only_bonus_window,
				task_finish};
			break;
			// If End Message.
		case TaskType.EndMessage:
			update_task_array = new UpdateTask[]{
				task_slide_in_only_bonus_window,
				task_display_login_bonus,
				task_check_mark_animation,
				task_activate_contents_window,
				task_deactivate_contents_window,
				task_end_message,
				task_finish};
			break;
			// If No Message.
		case TaskType.NoMessage:
			update_task_array = new UpdateTask[]{
				task_slide_in_only_bonus_window,
				task_display_login_bonus,
				task_check_mark_animation,
				task_activate_contents_window,
				task_deactivate_contents_window,
				task_slide_out_only_bonus_window,
				task_finish};
			break;
		}
	}

	/// <summary>
	/// タスク実行.
	/// </summary>
	private void run_task()
	{
		// Once task_index is past the last step (for example 7 with a seven-step array), any
		// further run only fires the finish event.
		if (task_index < 0 || update_task_array.Length <= task_index)
		{
			invoke_update_finish_event();
			return;
		}

		update_task_array[task_index]();
	}

	private void task_slide_in_all_window()
	{
		// Slides in every window. When that ends, the begin message is shown and the next-filter
		// callback becomes callback_finish_begin_message, so the following step waits for that
		// input.
		ui_connector.StartSlideIn(false, callback_finish_slide_in_all_window);
	}

	private void task_slide_in_only_bonus_window()
	{
		ui_connector.StartSlideIn(true, callback_finish_slide_animation);
	}

	private void task_slide_out_only_bonus_window()
	{
		ui_connector.StartSlideOut(true, callback_finish_slide_animation);
	}

	private void task_display_login_bonus()
	{
		// Restores the plain next-filter callback, which a slide-in step may have replaced, and
		// enables the filter so that the next press advances.
		ui_connector.RegisterNextFilterCallback(callback_on_button_next_filter);
		ui_connector.SetNextFilterEnabledState(true);
	}

	private void task_check_mark_animation()
	{
		// The completion callback here is empty, so moving on depends on the next-filter callback
		// that the previous step registered.
		ui_connector.StartCheckMarkAnimation(display_param.windowType, display_param.tableDay, callback_finish_check_animation);
	}

	private void task_activate_contents_window()
	{
		// 周回・積算ウィンドウを表示する.
		contents_window_type = ui_connector.ActivateContentsWindow(display_param.contentsWindowIconParams, callback_finish_display_animation);
		// Input stays blocked while the window animates. callback_finish_display_animation
		// registers the callback again and re-enables the filter when it ends.
		ui_connector.SetNextFilterEnabledState(false);
	}

	private void task_deactivate_contents_window()
	{
		ui_connector.DeactivateContentsWindow(contents_window_type, callback_finish_display_animation);
		ui_connector.SetNextFilterEnabledState(false);
	}

	/// <summary>
	/// タスク:エンドメッセージ.
	/// </summary>
	private void task_end_message()
	{
		process_manager.DisplayEndMessage();
		// The steps stay put until this input arrives. callback_finish_end_message then slides out
		// every window, and the slide callback sets input_next so that task_finish can run.
		ui_connector.RegisterNextFilterCallback(callback_finish_end_message);
	}

	/// <summary>
	/// タスク:終了処理.
	/// </summary>
	private void task_finish()
	{
		invoke_update_finish_event();

		ui_connector.SetNextFilterEnabledState(false);
	}

	/// <summary>
	/// コールバック:チェックマークアニメーション終了.
	/// </summary>
	private void callback_finish_check_animation()
	{
	}

	/// <summary>
	/// コールバック:演出終了.
	/// </summary>
	private void callback_finish_display_animation()
	{
		ui_connector.RegisterNextFilterCallback(callback_on_button_next_filter);

		ui_connector.SetNextFilterEnabledState(true);
	}

	/// <summary>
	/// This does not set input_next itself; the step only advances once the begin-message input
	/// reaches callback_finish_begin_message.
	/// </summary>
	private void callback_finish_slide_in_all_window()
	{
		process_manager.DisplayBeginMessage();
		ui_connector.RegisterNextFilterCallback(callback_finish_begin_message);
	}

	private void callback_finish_slide_animation()
	{
		// 入力受付を再設定する.
		input_next = true;
	}

	/// <summary>
	/// コールバック：ボタン更新時、入力受付を設定する.
	/// </summary>
	private void callback_on_button_next_filter()
	{
		// 入力受付を有効にする.
		input_next = true;
	}


	/// <summary>
	/// コールバック:開始メッセージ表示終了(マウスで操作).
	/// </summary>
	private void callback_finish_begin_message()
	{
		// 入力受付を再設定する.
		input_next = true;

		// メッセージ全表示を行う.
		ui_connector.MessageViewAll();
	}

	/// <summary>
	/// コールバック:終了メッセージ表示終了.
	/// </summary>
	private void callback_finish_end_message()
	{
        // メッセージ全表示を行う.
        ui_connector.MessageViewAll();

		ui_connector.StartSlideOut(false, callback_finish_slide_animation);

		ui_connector.SetNextFilterEnabledState(false);
	}
}
