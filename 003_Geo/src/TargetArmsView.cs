/*
 * Shows the target arms item's icon and name under a label, with a button whose press goes to the
 * callback given to SetActiveButton. SetItem ignores null, leaving the previous item displayed.
 */
using UnityEngine;

/// <summary>鍛冶画面用要素パーツ：対象武器情報：クラス</summary>
public class TargetArmsView : MonoBehaviour 
{
	[SerializeField] GameObject root_object;//!< ルートオブジェクト
	[SerializeField] UnityEngine.UI.Text text_label;//!< ラベルテキスト
	[SerializeField] CommonButton button;//!< ボタン
	[SerializeField] ItemIcon item_icon;//!< 武器アイコン
	[SerializeField] UnityEngine.UI.Text text_item_name;//!< 武器名称テキスト

	/// <summary>表示設定</summary>
	public void SetVisible(bool _is_visible)
	{
		root_object.SetActive(_is_visible);
	}

	/// <summary>ラベル設定</summary>
	public void SetLabel(string _text)
	{
		text_label.text = _text;
	}

	/// <summary>武器アイテム設定</summary>
	public void SetItem(InventoryItemParameter _item_param)
	{
		if(_item_param == null){return;}
		item_icon.SetIcon(_item_param.iconParam);
		text_item_name.text = _item_param.Name;
	}

	/// <summary>ボタンにボタンレスポンス設定</summary>
	public void SetActiveButton(CommonButton.CommonCallback _callback)
	{
		button.SetResponse( _callback );
	}
}
