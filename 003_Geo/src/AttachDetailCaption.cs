/*
 * Serializable bundle of the caption parts set in the inspector: root, icon, name text, and the
 * equipment-only bar, lock picture and lock button.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class AttachDetailCaption
{
	public RectTransform RootTransform;  // キャプション図外側
	public ItemIcon Icon;		// アイコンアタッチ
	public Text CaptionText;	// 名前表示テキスト

	// 装備用の設定
	public GameObject BarObject;	// アクセサリで非表示になるバー部分(生成タイプの為)
	public Image LockImage;			// 「アイテムロック設定」用の装飾絵
	public CommonButton LockButton;	// 実際にアイテムロック設定を持つボタン
}
