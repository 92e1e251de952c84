/*
 * Serializable bundle of the header's root and its four corner text slots, filled by DetailHeader.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class AttachDetailHeader
{
	public RectTransform RootTransform;
	public Text TopLeftText;		// 所持数
	public Text TopRightText;		// 最大数
	public Text BottomLeftText;		// ｷﾚﾊﾟ
	public Text BottomRightText;	// 期限

}
