/*
 * Paints a level badge in one of four looks: normal, invalid (grey background), overflow (red
 * text) and no level (a minus symbol on grey). Each setter writes the label text from
 * TextDataManager along with the colors.
 */
using UnityEngine;
using UnityEngine.UI;
using WordsAndText;

[System.Serializable]
public class UIArmsSkillLevel {
	#region memberVriables
	[Header("テキスト")]
	[SerializeField]
	private Text text_level_label;
	[SerializeField]
	private Text text_level_value;

	[Header("画像")]
	[SerializeField]
	private Image image_lv_bg;
	#endregion
	#region const
	/// <summary>
	/// Same values as UIArmsSkillColor but separate fields, so changing one set leaves the other as
	/// it was.
	/// </summary>
	private static readonly Color color_lv_text_normal     = new Color32(60, 40, 35, 255);
	private static readonly Color color_lv_text_over       = new Color32(225, 40, 40, 255);
	private static readonly Color color_lv_bg_normal       = new Color32(255, 245, 210, 255);
	private static readonly Color color_lv_bg_invalid      = new Color32(185, 185, 185, 255);
	#endregion
	#region member function
	public void SetLevel(int _current_level)
	{
		text_level_value.text = _current_level.ToString();
		text_level_label.text = TextDataManager.Instance.GetMenuTextData(MenuTextID.StatusLV);

		image_lv_bg.color = color_lv_bg_normal;
		text_level_label.color = color_lv_text_normal;
		text_level_value.color = color_lv_text_normal;
	}

	public void SetLevelInvalid(int _current_level)
	{
		text_level_value.text = _current_level.ToString();
		text_level_label.text = TextDataManager.Instance.GetMenuTextData(MenuTextID.StatusLV);

		// Only the background differs from SetLevel.
		image_lv_bg.color = color_lv_bg_invalid;
		text_level_label.color = color_lv_text_normal;
		text_level_value.color = color_lv_text_normal;
	}

	public void SetLevelOverflow(int _current_level)
	{
		text_level_value.text = _current_level.ToString();
		text_level_label.text = TextDataManager.Instance.GetMenuTextData(MenuTextID.StatusLV);

		image_lv_bg.color = color_lv_bg_normal;
		// Red text marks overflow while the background stays normal.
		text_level_label.color = color_lv_text_over;
		text_level_value.color = color_lv_text_over;
	}

	public void SetInvalid()
	{
		text_level_label.color = color_lv_text_normal;
		text_level_value.color = color_lv_text_normal;
		image_lv_bg.color = color_lv_bg_invalid;
		text_level_label.text = TextDataManager.Instance.GetMenuTextData(MenuTextID.StatusLV);
		// Shows the minus symbol in place of a number.
		text_level_value.text = TextDataManager.Instance.GetSymbolText(SymbolTextID.Minus);
	}
	#endregion
}
