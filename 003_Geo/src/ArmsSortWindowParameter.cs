/*
 * Carries what ArmsSortWindow.Show needs: the panel's check-box and priority visibility options
 * and the caption-window parameter.
 */
using UnityEngine;

public class ArmsSortWindowParameter
{
	public UIArmsSortWindow.ShowCheckBoxType showCheckBoxType { get; private set; }
	public UIArmsSortWindow.ShowPriorityType showPriorityType { get; private set; }

	/// <summary>
	/// Show uses this without a null check, so set it first.
	/// </summary>
	public CaptionAndButtonWindowParameter captionWindowParameter { get; private set; }
	public void SetShowCheckBoxType(UIArmsSortWindow.ShowCheckBoxType _show_check_type)
	{
		showCheckBoxType = _show_check_type;
	}
	
	public void SetShowPriorityType(UIArmsSortWindow.ShowPriorityType _show_priority_type)
	{
		showPriorityType = _show_priority_type;
	}

	public void SetCaptionAndButtonWindowParameter(
		CaptionAndButtonWindowParameter _parameter)
	{
		captionWindowParameter = _parameter;
	}
}
