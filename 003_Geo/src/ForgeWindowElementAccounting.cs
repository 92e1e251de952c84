/*
 * Inspector-wired accounting panel with two rows: virtual money, with current and resulting
 * amounts, and a rate row, with current and submitted values. Initialize fills both labels from
 * text data and places the currency icon to the left of the money label. SetText then fills the
 * four value texts, and SetVisible toggles the root.
 */
using UnityEngine;
using UnityEngine.UI;

public class ForgeWindowElementAccounting : MonoBehaviour {

	private const float ICON_MARGIN = 5.0f;


	[SerializeField]
	private GameObject root_object;

	[SerializeField]
	private Text text_virtual_money_label;

	[SerializeField]
	private Text text_virtual_money_current;

	[SerializeField]
	private Text text_virtual_money_result;

	[SerializeField]
	private RectTransform rect_virtual_money_icon;

	[SerializeField]
	private Text text_result_label;

	[SerializeField]
	private Text text_result_current;

	[SerializeField]
	private Text text_result_result;

	public void Initialize ()
	{
		text_virtual_money_label.text = string.Format ("{0}{1}", 
			Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.BagAmount),
			Singleton<TextDataManager>.Instance.GetSymbolText(WordsAndText.SymbolTextID.Colon)
		);
		Vector2 pos = text_virtual_money_label.rectTransform.anchoredPosition;
		// The icon goes left of the label by the label's width plus ICON_MARGIN: a label at x =
		// 100 with a preferredWidth of 80 puts the icon at x = 15. preferredWidth reflects the
		// text just assigned, so the label text has to be set first.
		pos.x -= text_virtual_money_label.preferredWidth + ICON_MARGIN;
		rect_virtual_money_icon.anchoredPosition = pos;

		text_result_label.text = string.Format ("{0}{1}", 
			Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.SuccessRate),
			Singleton<TextDataManager>.Instance.GetSymbolText(WordsAndText.SymbolTextID.Colon)
		);
	}

	public void SetVisible (bool _is_visible)
	{
		root_object.SetActive (_is_visible);
	}


	public void SetText (
		string _virtual_money_current, string _virtual_money_result,
		string _result_current, string _result_result)
	{
		text_virtual_money_current.text = _virtual_money_current;
		text_virtual_money_result.text = _virtual_money_result;
		text_result_current.text = _result_current;
		text_result_result.text = _result_result;
	}
}
