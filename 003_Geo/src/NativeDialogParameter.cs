/*
 * Data filled by the caller and read by NativeDialogManager.DisplayNativeDialog; a null callback
 * is skipped when its choice is picked.
 */
using System;

/// <summary>
/// ネイティブダイアログの表示内容. 3つの選択肢それぞれに文字と選択時の処理を持つ.
/// </summary>
public class NativeDialogParameter
{
	public string title;
	public string message;
	public string labelPositive;
	public string labelNegative;
	public string labelNeutral;
	public Action callback_select_positive;
	public Action callback_select_negative;
	public Action callback_select_neutoral;
}
