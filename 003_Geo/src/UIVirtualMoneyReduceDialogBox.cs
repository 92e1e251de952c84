/*
 * Fills a dialog box's six label and value texts from its template parameter after the base dialog
 * has been built.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 仮想通貨の所持・消費・消費後を表示するダイアログボックス
/// </summary>
public class UIVirtualMoneyReduceDialogBox : UIDialogBox
{
	[SerializeField]
	private Text text_has_label;
	[SerializeField]
	private Text text_has_value;
	[SerializeField]
	private Text text_reduce_label;
	[SerializeField]
	private Text text_reduce_value;
	[SerializeField]
	private Text text_total_label;
	[SerializeField]
	private Text text_total_value;

	public void CreateDialogBox( DialogBoxParameter<VirtualMoneyReduceDialogBoxParameter> _parameter )
	{
		base.CreateDialogBox( _parameter );

		VirtualMoneyReduceDialogBoxParameter param = _parameter.templateParameter;
		text_has_label.text = param.hasText;
		text_has_value.text = param.currentVirtualMoney.ToString();
		text_reduce_label.text = param.reduceText;
		text_reduce_value.text = param.reduceVirtualMoney.ToString();
		text_total_label.text = param.totalText;
		// All three amounts are printed as passed in. The after value is not computed here from
		// the other two.
		text_total_value.text = param.afterVirtualMoney.ToString();
	}
}
