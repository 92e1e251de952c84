/*
 * Serializable bundle of the information area's root, label and flavor text, driven by
 * DetailInformation.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class AttachDetailInformation
{
	public RectTransform RootTransform;  // 全体のアタッチ
	public Text Label;			// 旧ﾃﾞｻﾞｲﾝ上の1024×100ﾌﾞﾗｯｸ帯
	public Text FlavorText;		// 説明文テキスト
}
