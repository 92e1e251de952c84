/*
 * Fills the final confirmation window for an enhancement with caller-formatted strings: the
 * attribute name, its before and after values, and the money held and needed. It does no
 * formatting or colouring itself, so callers pass display-ready text.
 */
using UnityEngine;

/// <summary>鍛冶：強化：最終確認ウィンドウ：クラス</summary>
public class ForgeEnhanceConfirmWindow : MonoBehaviour 
{
	[SerializeField] GameObject root_object;//!< ルートオブジェクト
	[SerializeField] UnityEngine.UI.Text text_before_label;//!< 変化前ラベル
	[SerializeField] UnityEngine.UI.Text text_after_label;//!< 変化後ラベル
	[SerializeField] UnityEngine.UI.Text text_before_value;//!< 変化前値
	[SerializeField] UnityEngine.UI.Text text_after_value;//!< 変化後値
	[SerializeField] UnityEngine.UI.Text text_before_extend;//!< 拡張値	
	[SerializeField] UnityEngine.UI.Text text_after_extend;//!< 拡張値
	[SerializeField] UnityEngine.UI.Text text_has_money_label;//!<所持財産ラベル
	[SerializeField] UnityEngine.UI.Text text_has_money_value;//!<所持財産数値
	[SerializeField] UnityEngine.UI.Text text_need_money_label;//!<必要財産ラベル
	[SerializeField] UnityEngine.UI.Text text_need_money_value;//!<必要財産値

	/// <summary>表示設定</summary>
	public void SetVisible(bool _is_visible)
	{
		root_object.SetActive(_is_visible);
	}

	/// <summary>強化パラメーター設定</summary>
	public void SetAttributeValue(
			string _attribute,

			string _before,
			string _after,
			string _extension
		)
	{
		// The same attribute name labels both columns, and the same extension sits below both, so
		// before and after read in one unit.
		text_before_label.text=_attribute;
		text_after_label.text=_attribute;

		text_before_value.text = _before;
		text_after_value.text = _after;
		
		text_before_extend.text = _extension;
		text_after_extend.text = _extension;
	
	}

	/// <summary>
	/// 資金設定
	/// </summary>
	public void SetMoney(string _label_has_money,string _value_has_money, string _label_need_money,string _value_need_money)
	{
		// Labels and values come in as separate strings; nothing here compares the money held
		// against the money needed.
		text_has_money_label.text = _label_has_money;
		text_has_money_value.text = _value_has_money;
		text_need_money_label.text =_label_need_money;
		text_need_money_value.text =_value_need_money;
		
	}
}
