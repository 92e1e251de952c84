/*
 * Drives a money panel with four label-and-value rows, a caption and an underline, all found by
 * child path under the given root. The rows are held in an array indexed by TextPositionType, and
 * each public call maps the type to its row through get_text, skipping Max. Showing or hiding the
 * Bottom row also shows or hides the underline, so callers control the line only through that row.
 */
using UnityEngine;
using UnityEngine.UI;

public class ForgeWindowElementMoney
{
	public enum TextPositionType
	{
		Top,
		Center,
		Bottom,
		BottomRate,
		Max
	}

	/// <summary>
	/// Row children are named Money_ plus the enum index: Money_0 for Top through Money_3 for
	/// BottomRate.
	/// </summary>
	private const string PATH_OBJECT_MONEY = "Money_";
	private const string PATH_OBJECT_LINE = "Line";
	private const string PATH_CAPTION = "text_caption";

	/* 下の線 */
	private GameObject gobj_line;

	/* タイトルのテキスト */
	private Text text_caption;

	/* 各テキスト */
	private TextLabelAndValue[] array_text = new TextLabelAndValue[(int)TextPositionType.Max];

	private GameObject game_object;

	public ForgeWindowElementMoney (GameObject _gobj_root_element_money)
	{
		game_object = _gobj_root_element_money;

		/* 各テキストを初期化する */
		for (int i = 0; i < (int)TextPositionType.Max; ++i)
		{
			string path = PATH_OBJECT_MONEY + i;
			GameObject gobj = find_child_object (path);
			array_text [i] = new TextLabelAndValue (gobj);
		}

		gobj_line = find_child_object (PATH_OBJECT_LINE);

		/* キャプションを取り出す */
		GameObject gobj_caption = find_child_object (PATH_CAPTION);
		text_caption = gobj_caption.GetComponent<Text>();
	}

	/* 子オブジェクトを探す */
	private GameObject find_child_object(string _path)
	{
		Transform trans = game_object.transform.Find(_path);
		if(null == trans)
		{
			return null;
		}
		return trans.gameObject;
	}


	/* 種類からTextLabelAndValueを取り出す */
	private bool get_text(TextPositionType _type, out TextLabelAndValue _text)
	{
		// Only the four row types map to an index; Max, or any other cast value, gives null and
		// false, and the callers then return without doing anything.
		int index = (int)_type;

		switch(_type)
		{
		case TextPositionType.Top:
		case TextPositionType.Center:
		case TextPositionType.Bottom:
		case TextPositionType.BottomRate:
			_text = array_text [index];
			return true;
		}

		_text = null;
		return false;
	}

	/* 表示する・しない */
	public void SetVisible(bool _visible)
	{
		game_object.SetActive (_visible);
	}


	/* 文字を入力 */
	public void SetText(TextPositionType _type, string _label, string _value, bool _show_visible_fc)
	{
		TextLabelAndValue text = null;
		if(false == get_text(_type, out text))
		{
			return;
		}

		text.SetTextLabel (_label);
		// Besides setting the value, the bool shows or hides the row's image child.
		text.SetTextValue (_value, _show_visible_fc);
	}


	/* 表題を変更する */
	public void SetCaptionText(string _text_caption)
	{
		text_caption.text = _text_caption;
	}


	/* 各テキスト要素を表示する・しない */
	public void SetTextVisible(TextPositionType _type, bool _visible)
	{
		TextLabelAndValue text = null;
		if(false == get_text(_type, out text))
		{
			return;
		}

		text.SetVisible (_visible);

		if(TextPositionType.Bottom == _type)
		{
			/* 最後に表示する下線の要素をここで制御する */
			gobj_line.SetActive (_visible);
		}
	}


	/// <summary>
	/// Wraps one row: its label and value Text components and an image object, found under the
	/// row's root by fixed child names.
	/// </summary>
	private class TextLabelAndValue
	{
		private const string PATH_LABEL = "text_label";
		private const string PATH_VALUE = "text_value";
		private const string PATH_IMAGE = "image";

		private GameObject game_object;
		private Text text_label;
		private Text text_value;
		private GameObject gobj_fc;


		public TextLabelAndValue(GameObject _gobj)
		{
			game_object = _gobj;

			text_label = find_text(PATH_LABEL);
			text_value = find_text(PATH_VALUE);

			gobj_fc = find_game_object (PATH_IMAGE);
		}

		/* 子オブジェクトを探す */
		private GameObject find_game_object(string _path)
		{
			Transform trans = game_object.transform.Find(_path);
			if(null == trans)
			{
				return null;
			}
			return trans.gameObject;
		}

		/* テキストを探す */
		private Text find_text(string _path)
		{
			GameObject gobj = find_game_object (_path);

			if(null == gobj)
			{
				return null;
			}

			// A child without a Text component gives null, just as a missing child does.
			Text text = gobj.GetComponent<Text>();
			if(null == text)
			{
				return null;
			}

			return text;
		}

		/* ラベルの文言をセット */
		public void SetTextLabel(string _label)
		{
			text_label.text = _label;
		}

		/* 値の文言をセット */
		public void SetTextValue(string _value, bool _show_fc_image)
		{
			text_value.text = _value;

			// gobj_fc is the child named image; it is shown or hidden on every value update.
			gobj_fc.SetActive(_show_fc_image);
		}


		/* 表示・非表示 */
		public void SetVisible(bool _visible)
		{
			game_object.SetActive (_visible);
		}
	}
}
