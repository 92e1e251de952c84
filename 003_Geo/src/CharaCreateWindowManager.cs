/*
 * Finds the character-creation window's text labels and color swatches by UI path once in Awake,
 * caches them by TextElem, and then lets other code write label text and swatch colors by element.
 * Awake builds each path from the window root plus a section name, and registers entries for Name,
 * Sex, the body, hair and face content blocks, and Voice, in that order. Init fills the name label
 * from the character parameters held by CharaCreateManager, so it needs Awake to have filled the
 * cache first. Elements without a color hide their swatch row at setup and are ignored by
 * SetColor.
 */
using Geo.Common;
using UnityEngine;
using UnityEngine.UI;

public class CharaCreateWindowManager : SingletonDeletableMonoBehaviour<CharaCreateWindowManager>
{
	public enum BtnElem
	{
		NAME,
		SEX,
		BODY,
		HAIR,
		FACE,
		VOICE,
		MAX
	}
	public enum TextElem
	{
		NAME,
		SEX,
		SKIN_COLOR,
		HAIR_STYLE,
		HAIR_COLOR,
		FACE_LINE,
		EYE_COLOR,
		VOICE,
		INVALID
	}
	/// <summary>
	/// Each member's number matches the TextElem it stands for (SkinColor = 2 is SKIN_COLOR), and
	/// Awake uses only each enum's member count to decide how many Content_ blocks to visit.
	/// </summary>
	public enum BodyType
	{
		SkinColor = 2
	}
	public enum HairType
	{
		HairStyle = 3,
		HairColor
	}
	public enum FaceType
	{
		FaceLine = 5,
		EyeColor
	}
	/// <summary>
	/// Cached UI pair for one element; either field stays null when its path is empty or its object
	/// is not found.
	/// </summary>
	private struct TextAndColor
	{
		public Text Text;
		public Image ColorImage;
	}
	private const string str_path_window = "/Window";
	private const string str_path_bg = "/BackGround";
	private const string str_path_text = "/text";
	private const string str_path_color = "/Color/image";
	private const string str_path_content = "/Content_";
	private const string str_path_content_name = "/Item/text";
	private string str_path_btn_name = "/Name";
	private string str_path_btn_sex = "/Sex";
	private string str_path_btn_body = "/Body";
	private string str_path_btn_hair = "/Hair";
	private string str_path_btn_face = "/Face";
	private string str_path_btn_voice = "/Voice";
	/// <summary>
	/// Filled once in Awake and read by SetText, GetText and SetColor; elements never added here
	/// are silently ignored by those methods.
	/// </summary>
	private System.Collections.Generic.Dictionary<TextElem, TextAndColor> content_dictionary = new System.Collections.Generic.Dictionary<TextElem, TextAndColor>();
	/// <summary>
	/// Only the three color elements own a swatch; for every other element Awake hides the swatch
	/// row and SetColor returns early.
	/// </summary>
	public static bool HasColorType(TextElem _type)
	{
		switch (_type)
		{
		case TextElem.SKIN_COLOR:
		case TextElem.HAIR_COLOR:
		case TextElem.EYE_COLOR:
			return true;
		default:
			return false;
		}
	}
	private void Awake()
	{
		string window_path = "CharaCreate/Window";
		string path = window_path + this.str_path_btn_name + "/BackGround/text";
		this.create_text_and_color_content(TextElem.NAME, path, string.Empty);
		path = window_path + this.str_path_btn_sex + "/BackGround/text";
		this.create_text_and_color_content(TextElem.SEX, path, string.Empty);
		// BodyType has one member, so this runs only for i = 0, visiting Content_0 and mapping it
		// to TextElem 2 (SKIN_COLOR).
		for (int i = 0; i < System.Enum.GetValues(typeof(BodyType)).Length; i++)
		{
			path = string.Concat(new object[]
			{
				window_path,
				this.str_path_btn_body,
				"/BackGround",
				"/Content_",
				i
			});
			TextElem type = (TextElem)(2 + i);
			this.initalize_content_name(type, path + "/Item/text");
			this.create_text_and_color_content(type, path + "/text", path + "/Color/image");
		}
		// HairType has two members, so Content_0 and Content_1 map to TextElem 3 and 4 (HAIR_STYLE
		// and HAIR_COLOR).
		for (int j = 0; j < System.Enum.GetValues(typeof(HairType)).Length; j++)
		{
			path = string.Concat(new object[]
			{
				window_path,
				this.str_path_btn_hair,
				"/BackGround",
				"/Content_",
				j
			});
			TextElem hair_elem = (TextElem)(3 + j);
			this.initalize_content_name(hair_elem, path + "/Item/text");
			this.create_text_and_color_content(hair_elem, path + "/text", path + "/Color/image");
		}
		// FaceType has two members, so Content_0 and Content_1 map to TextElem 5 and 6 (FACE_LINE
		// and EYE_COLOR).
		for (int k = 0; k < System.Enum.GetValues(typeof(FaceType)).Length; k++)
		{
			path = string.Concat(new object[]
			{
				window_path,
				this.str_path_btn_face,
				"/BackGround",
				"/Content_",
				k
			});
			TextElem face_elem = (TextElem)(5 + k);
			this.initalize_content_name(face_elem, path + "/Item/text");
			this.create_text_and_color_content(face_elem, path + "/text", path + "/Color/image");
		}
		path = window_path + this.str_path_btn_voice + "/BackGround/text";
		this.create_text_and_color_content(TextElem.VOICE, path, string.Empty);
		base.SetParent("CharaCreateManager");
	}
	private void create_text_and_color_content(TextElem _type, string _path_text, string _path_image)
	{
		// Both fields start null, so a path that is empty or not found still registers an entry,
		// with that field left null.
		CharaCreateWindowManager.TextAndColor content = default(CharaCreateWindowManager.TextAndColor);
		if (!string.IsNullOrEmpty(_path_text))
		{
			UnityEngine.GameObject text_object = this.find_object(_path_text);
			if (null != text_object)
			{
				content.Text = text_object.GetComponent<Text>();
			}
		}
		if (!string.IsNullOrEmpty(_path_image))
		{
			UnityEngine.GameObject image_object = this.find_object(_path_image);
			if (null != image_object)
			{
				content.ColorImage = image_object.GetComponent<Image>();
				if (!CharaCreateWindowManager.HasColorType(_type))
				{
					// Hides the swatch's parent node for elements without a color, such as
					// HAIR_STYLE or FACE_LINE, so only color rows show a swatch.
					image_object.transform.parent.gameObject.SetActive(false);
				}
			}
		}
		// If the same element is registered twice, the first entry is kept and the new one is
		// dropped.
		if (!this.content_dictionary.ContainsKey(_type))
		{
			this.content_dictionary.Add(_type, content);
		}
	}
	private void initalize_content_name(TextElem _type, string _path)
	{
		WordsAndText.MenuTextID menuTextID;
		// Only the five body, hair and face elements have a caption; any other element returns
		// without touching the UI.
		switch (_type)
		{
		case TextElem.SKIN_COLOR:
			menuTextID = WordsAndText.MenuTextID.CharaCreate_SkinColor;
			break;
		case TextElem.HAIR_STYLE:
			menuTextID = WordsAndText.MenuTextID.CharaCreate_HairStyle;
			break;
		case TextElem.HAIR_COLOR:
			menuTextID = WordsAndText.MenuTextID.CharaCreate_HairColor;
			break;
		case TextElem.FACE_LINE:
			menuTextID = WordsAndText.MenuTextID.CharaCreate_FaceLine;
			break;
		case TextElem.EYE_COLOR:
			menuTextID = WordsAndText.MenuTextID.CharaCreate_EyeColor;
			break;
		default:
			return;
		}
		UnityEngine.GameObject caption_object = this.find_object(_path);
		if (null == caption_object)
		{
			return;
		}
		Text caption_text = caption_object.GetComponent<Text>();
		if (null == caption_text)
		{
			return;
		}
		caption_text.text = Singleton<TextDataManager>.Instance.GetMenuTextData(menuTextID);
		// The skin color block hides its caption's parent and sets the anchored y of the block
		// above that parent to 8.
		if (_type == TextElem.SKIN_COLOR)
		{
			caption_text.transform.parent.gameObject.SetActive(false);
			RectTransform block_rect = caption_text.transform.parent.parent.GetComponent<RectTransform>();
			UnityEngine.Vector2 anchoredPosition = block_rect.anchoredPosition;
			anchoredPosition.y = 8f;
			block_rect.anchoredPosition = anchoredPosition;
		}
	}
	/// <summary>
	/// When the stored name is null or empty, SetName is called with an empty string before the
	/// stored name is copied into the NAME label.
	/// </summary>
	public void Init()
	{
		if (string.IsNullOrEmpty(SingletonDeletableMonoBehaviour<CharaCreateManager>.Instance.charaParam.Name))
		{
			SingletonDeletableMonoBehaviour<CharaCreateManager>.Instance.charaParam.SetName(string.Empty);
		}
		this.SetText(TextElem.NAME, SingletonDeletableMonoBehaviour<CharaCreateManager>.Instance.charaParam.Name);
	}
	private UnityEngine.GameObject find_object(string _str_path)
	{
		return UIManager.FindChildObject(_str_path);
	}
	public void SetText(TextElem _elem, string _str_text)
	{
		CharaCreateWindowManager.TextAndColor textAndColor;
		// Elements that were never registered, such as INVALID or MAX-range values, leave the UI
		// unchanged.
		if (!this.content_dictionary.TryGetValue(_elem, out textAndColor))
		{
			return;
		}
		textAndColor.Text.text = _str_text;
	}
	public string GetText(TextElem _elem)
	{
		CharaCreateWindowManager.TextAndColor textAndColor;
		// Unregistered elements read as an empty string rather than failing.
		if (!this.content_dictionary.TryGetValue(_elem, out textAndColor))
		{
			return string.Empty;
		}
		return textAndColor.Text.text;
	}
	public void SetColor(TextElem _type, Color _color)
	{
		// Has two guards: elements without a color and unregistered elements both return early, so
		// only the SKIN_COLOR, HAIR_COLOR and EYE_COLOR swatches can change.
		if (!CharaCreateWindowManager.HasColorType(_type))
		{
			return;
		}
		CharaCreateWindowManager.TextAndColor textAndColor;
		if (!this.content_dictionary.TryGetValue(_type, out textAndColor))
		{
			return;
		}
		textAndColor.ColorImage.color = _color;
	}
}
