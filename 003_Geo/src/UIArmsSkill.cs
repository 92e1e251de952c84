/*
 * Shows an equipped skill's name and level in a list row and picks its colors. UIArmsSkillColor
 * turns skill data into a level text color (red at max level, green when higher than a compared
 * skill, dark otherwise) and a background (light, or grey when the skill is not valid).
 * UIArmsSkill binds to a row's child objects, either found by path from a root object or set
 * through Unity serialization. ChangeSkill fills them, falling back to a no-skill look for null
 * data or id 0.
 */
using UnityEngine;
using UnityEngine.UI;
using WordsAndText;

public static class UIArmsSkillColor {
	public static readonly Color ColorLvTextNormal     = new Color32(60, 40, 35, 255);
	public static readonly Color ColorLvTextOver       = new Color32(225, 40, 40, 255);
	public static readonly Color ColorLvTextUp         = new Color32(60, 145, 0, 255);
	public static readonly Color ColorLvBgNormal       = new Color32(255, 245, 210, 255);
	public static readonly Color ColorLvBgInvalid      = new Color32(185, 185, 185, 255);

	/// <summary>
	/// Returns false with the default colors when there is no data, and true when both colors come
	/// from the data.
	/// </summary>
	public static bool GetColor(IEquipSkillData _data, out Color _text_color, out Color _bg_color)
	{
		if (_data == null)
		{
			_text_color = ColorLvTextNormal;
			_bg_color = ColorLvBgNormal;
			return false;
		}
		_bg_color = GetBgColor(_data);
		_text_color = GetTextColor(_data);
		return true;
	}

	public static bool GetColorCompare(IEquipSkillData _data, IEquipSkillData _compare, out Color _text_color, out Color _bg_color)
	{
		if (_data == null)
		{
			_text_color = ColorLvTextNormal;
			_bg_color = ColorLvBgNormal;
			return false;
		}
		_bg_color = GetBgColor(_data);
		_text_color = GetTextColorCompare(_data, _compare);
		return true;
	}

	public static Color GetTextColor(IEquipSkillData _data)
	{
		if (_data == null)
			return ColorLvTextNormal;
		if (_data.isMaxLevel)
			return ColorLvTextOver;

		return ColorLvTextNormal;
	}

	public static Color GetTextColorCompare(IEquipSkillData _data, IEquipSkillData _compare)
	{
		// Once a comparison exists, _data is read directly, so callers pass non-null data, as
		// GetColorCompare ensures.
		if (_compare == null)
			return GetTextColor(_data);

		// Max level outranks an increase: a maxed skill is red even if its level is higher than
		// the compared one; Lv 5 against 3, not maxed, is green.
		if (_data.isMaxLevel)
			return ColorLvTextOver;
		if (_data.Lv > _compare.Lv)
			return ColorLvTextUp;

		return ColorLvTextNormal;
	}

	public static Color GetBgColor(IEquipSkillData _data)
	{
		if (_data == null)
			return ColorLvBgNormal;
		if (_data.isValid)
			return ColorLvBgNormal;

		return ColorLvBgInvalid;
	}
}

[System.Serializable]
public class UIArmsSkill {
	#region const
	private const string PATH_LV = "LV";
	private const string PATH_TEXT = "text";
	private const string PATH_TEXT_LV = "/lv_text";
	private const string PATH_BG = "/bg";
	#endregion
	#region memberVriables
	[SerializeField]
	private GameObject game_object;
	[SerializeField]
	private Text text_name;
	[SerializeField]
	private Text text_level_label;
	[SerializeField]
	private Text text_level_value;
	[SerializeField]
	private Image image_lv_bg;
	[SerializeField]
	private Image image_object_bg;
	#endregion
	#region member function

	/// <summary>
	/// Leaves the fields to Unity serialization for rows set up in the Inspector.
	/// </summary>
	public UIArmsSkill()
	{

	}

	/// <summary>
	/// Looks up children under the root: "text" for the name, plus "LV/lv_text", "LV/text" and
	/// "LV/bg"; the row's own Image is its background.
	/// </summary>
	public UIArmsSkill(GameObject _gobj_root)
	{
		game_object = _gobj_root;
		var obj = FindChildObject(PATH_TEXT);
		text_name = obj.GetComponent<Text>();
		obj = FindChildObject(PATH_LV + PATH_TEXT_LV);
		text_level_label = obj.GetComponent<Text>();
		obj = FindChildObject(PATH_LV+"/text");
		text_level_value = obj.GetComponent<Text>();
		obj = FindChildObject(PATH_LV + PATH_BG);
		image_lv_bg = obj.GetComponent<Image>();
		image_object_bg = game_object.GetComponent<Image>();
		hasSkill = false;
	}

	private static readonly Color enable_ui_button_color  = Color.white;
	private static readonly Color disable_ui_button_color = new Color32(70, 60, 50, 255);

	public bool hasSkill { get; private set; }
	/// <summary>
	/// activeSelf reflects only this object's own flag, not whether a parent is hidden.
	/// </summary>
	public bool isVisible { get { return game_object.activeSelf; } }

	public GameObject FindChildObject(string _path)
	{
		var obj = this.game_object.transform.Find(_path);
		if (null == obj)
		{
			Debug.LogError(_path);
		}
		return obj.gameObject;
	}

	public void ChangeSkill(IEquipSkillData _skill_data, IEquipSkillData _compare_data = null)
	{
		hasSkill = true;
		// Null data or id 0 shows the no-skill look, and hasSkill ends false.
		if (_skill_data == null || _skill_data.Id == 0)
		{
			change_ui_no_skill();
			hasSkill = false;
			return;
		}
		text_name.text = _skill_data.Name;

		int level = _skill_data.Lv;
		int level_max = _skill_data.MaxLevel;
		// The level is clamped to plus or minus MaxLevel: Lv 12 with max 10 shows 10, and Lv -15
		// shows -10. The colors use the unclamped data.
		if (level > level_max)
		{
			level = level_max;
		}
		if (level < -level_max)
		{
			level = -level_max;
		}

		Color color_text, color_bg;
		UIArmsSkillColor.GetColorCompare(_skill_data, _compare_data, out color_text, out color_bg);
		text_level_label.color = color_text;
		text_level_value.color = color_text;
		image_lv_bg.color = color_bg;

		text_level_label.text = TextDataManager.Instance.GetMenuTextData(MenuTextID.StatusLV);
		text_level_value.text = level.ToString();
	}

	private void change_ui_no_skill()
	{
		text_level_label.color = UIArmsSkillColor.ColorLvTextNormal;
		text_level_value.color = UIArmsSkillColor.ColorLvTextNormal;
		image_lv_bg.color      = UIArmsSkillColor.ColorLvBgInvalid;

		// No-skill rows show the category text as the name and a minus symbol as the level, on a
		// grey background.
		text_name.text = TextDataManager.Instance.GetMenuTextData(MenuTextID.NonCategory);
		text_level_label.text = TextDataManager.Instance.GetMenuTextData(MenuTextID.StatusLV);
		text_level_value.text = TextDataManager.Instance.GetSymbolText(SymbolTextID.Minus);
	}

	public void SetNameColor(Color _color)
	{
		text_name.color = _color;
	}

	public void ChangeBG(UIBtlSpritesManager.ItemListButtonSpriteType _sprite_type)
	{
		if (null == image_object_bg)
		{
			return;
		}
		Sprite sprite = null;
		Color color = Color.white;

		// Only BGNormal and BGConfirm change the row; other types leave sprite and tint as they
		// are.
		switch (_sprite_type)
		{
		case UIBtlSpritesManager.ItemListButtonSpriteType.BGNormal:
			sprite = SingletonMonoBehaviour<UIManager>.Instance.BtlSpriteManager.ItemListButtonSprite(UIBtlSpritesManager.ItemListButtonSpriteType.BGNormal);
			color = enable_ui_button_color;
			break;
		case UIBtlSpritesManager.ItemListButtonSpriteType.BGConfirm:
			sprite = SingletonMonoBehaviour<UIManager>.Instance.BtlSpriteManager.ItemListButtonSprite(UIBtlSpritesManager.ItemListButtonSpriteType.BGConfirm);
			color = disable_ui_button_color;
			break;
		default:
			return;
		}
		image_object_bg.sprite = sprite;
		image_object_bg.color = color;
	}

	public void SetVisible(bool _visible)
	{
		game_object.SetActive(_visible);
	}

	#endregion
}
