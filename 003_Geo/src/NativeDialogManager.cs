/*
 * Shows an in-game three-choice message box in place of an OS dialog. isDisplay stays set from
 * showing until a choice is made, so requests made during that time are dropped, not queued.
 */
using UnityEngine;
using System;

/// <summary>
/// ネイティブダイアログの表示. 端末の OS ダイアログの代わりにゲーム内のメッセージボックスで
/// 3択（ポジティブ・ニュートラル・ネガティブ）を出し、選ばれた処理を1回だけ呼ぶ.
/// </summary>
public class NativeDialogManager : MonoBehaviour
{
	/// <summary> ダイアログを表示中か </summary>
	public bool isDisplay { get; private set; }

	/// <summary>
	/// ダイアログの表示. 表示中の時は何もしない.
	/// </summary>
	public void DisplayNativeDialog(NativeDialogParameter _parameter)
	{
		if (_parameter == null || isDisplay)
		{
			return;
		}
		isDisplay = true;

		// An empty or null title leaves the message alone; otherwise the title becomes the first
		// line.
		string text = string.IsNullOrEmpty(_parameter.title) ? _parameter.message : _parameter.title + "\n" + _parameter.message;

		ParamMessageBox param = new ParamMessageBox();
		param.SetParameters(MessageBoxType.Selections3, text, true, ParamMessageBox.AlphaStrength.MIDDLE, TextAnchor.MiddleCenter);
		param.AddButtonParamater(_parameter.labelPositive, true, () => on_select(_parameter.callback_select_positive), false);
		param.AddButtonParamater(_parameter.labelNeutral, true, () => on_select(_parameter.callback_select_neutoral), true);
		param.AddButtonParamater(_parameter.labelNegative, true, () => on_select(_parameter.callback_select_negative), false);
		MessageBoxManager.Instance.CreateMessageBox(param);
	}

	private void on_select(Action _callback)
	{
		// The flag clears before the callback runs, so the callback may open the next dialog.
		isDisplay = false;
		if (_callback != null)
		{
			_callback();
		}
	}
}
