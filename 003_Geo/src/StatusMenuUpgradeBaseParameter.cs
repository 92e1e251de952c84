/*
 * Binds one row of the base-parameter upgrade screen. The constructor labels the row, hides the
 * bonus text, renames the row's plus and minus buttons with its parameter type, and hooks a
 * PlusMinusButtonSet callback. A button press becomes a signed step, which is passed together with
 * the row's type to the DelBackUpgrade callback supplied by the owner. The owner then pushes the
 * results back through SetValue, SetBonusValue and SetButtonActive.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatusMenuUpgradeBaseParameter {

	// public
	public enum TextColor
	{
		White = 0,
		Yellow = 1,
		Red = 2,
		Max = 3,
	}
	/// <summary>
	/// Receives the row's parameter type and a signed step, such as -10 for a ReallyFastRepeat on
	/// the minus button.
	/// </summary>
	public delegate void DelBackUpgrade(StatusMenuParams.BaseParamType _type, int _value);

	// const
	private const string path_label = "TextParamName";
	private const string path_num_text = "TextNum";
	private const string path_bonus_text = "TextBonus";
	private const string path_plus_button = "UGB_Plus";
	private const string path_minus_button = "UGB_Minus";
	private const string path_plus_minus_set = "UGB_PlusMinus";

	/// <summary>
	/// Step sizes: 1 for an initial touch or a normal or fast repeat, and 10 for ReallyFastRepeat.
	/// </summary>
	private const int add_touch_up = 1;
	private const int add_far_long_touch = 10;

	private DelBackUpgrade callback = null;

	// valuable
	private Text num_text = null;
	private Text bonus_text = null;
	private PlusMinusButtonSet plus_minus_button = null;
	// rest
	private StatusMenuParams.BaseParamType own_ui_id;

	/// <summary>
	/// Indexed by TextColor, so the order White, Yellow, Red must match the enum values 0 to 2.
	/// </summary>
	private static Color32[] a_color = new Color32[]{
		new Color32(255, 255, 255, 255),
		new Color32(255, 245, 105, 255),
		new Color32(255, 30, 30, 255)
	};
	private static Color32 color_bonus_plus = new Color32 (255, 170, 135, 255);
	private static Color32 color_bonus_minus = new Color32 (70, 170, 225, 255);

	public StatusMenuUpgradeBaseParameter(GameObject _root_obj, string _label_name, DelBackUpgrade _button_event, StatusMenuParams.BaseParamType _own_id)
	{
		// A null root returns at once and leaves every field null, so the setters would later
		// throw.
		if (null == _root_obj) {
			return;
		}
		own_ui_id = _own_id;
		callback = _button_event;

		// ラベル設定
		Text text = get_child_text(_root_obj, path_label);
		if (null != text) {
			text.text = _label_name;
		}

		num_text = get_child_text(_root_obj, path_num_text);
		bonus_text = get_child_text(_root_obj, path_bonus_text);
		if (null != bonus_text) {
			bonus_text.text = "0";
			bonus_text.gameObject.SetActive(false);
		}

		// ボタン設定
		GameObject plus = get_child_object(_root_obj, path_plus_button);
		GameObject minus = get_child_object(_root_obj, path_minus_button);
		// If either button is missing, the constructor stops here and no press callback is
		// registered.
		if (null == plus || null == minus) {
			return;
		}
		// Appending the type, as in UGB_PlusPower, gives each row's buttons distinct names.
		plus.name = path_plus_button + own_ui_id.ToString();
		// リンクも貼る
		plus.AddComponent<CommonButtonLinker>();
		minus.name = path_minus_button + own_ui_id.ToString ();
		minus.AddComponent<CommonButtonLinker>();
		// plus_minus_buttonをGET
		GameObject plus_minus = get_child_object(_root_obj, path_plus_minus_set);
		if (null != plus_minus) {
			plus_minus_button = plus_minus.GetComponent<PlusMinusButtonSet> ();
			if (null != plus_minus_button) {
				plus_minus_button.SetCallback (on_plus_minus_event);
			}
		}
	}

	private void on_plus_minus_event(PlusMinusButtonSet.ButtonType _type, PlusMinusButtonSet.TouchState _touch_state) {
		// 押しっぱなしコールバック
		// 色をセットやり直して
		plus_minus_button.SetActive (_type, true);
		// モジュールにコールバックを返す
		if (null == callback) {
			return;
		}
		int value_add = 0;
		// A touch state not listed here leaves the step at 0, so the callback still fires, with 0.
		switch (_touch_state) {
		case PlusMinusButtonSet.TouchState.InitialTouch:
		case PlusMinusButtonSet.TouchState.FastRepeat:
		case PlusMinusButtonSet.TouchState.Repeat:
			value_add = add_touch_up;
			break;
		case PlusMinusButtonSet.TouchState.ReallyFastRepeat:
			value_add = add_far_long_touch;
			break;
		}
		// 押されたボタンによってプラス加算かマイナスか
		int temp = (_type == PlusMinusButtonSet.ButtonType.Plus) ? 1 : -1;
		// 押されたボタンをコールバック返し
		callback(own_ui_id, value_add * temp);

	}

	/// <summary>
	/// 小パーツ取得用
	/// </summary>
	/// <returns>The child text.</returns>
	/// <param name="_parent">GameObject</param>
	/// <param name="_child_path">_parent以下のパス.</param>
	private Text get_child_text(GameObject _parent, string _child_path)
	{
		GameObject child = get_child_object(_parent, _child_path);
		if (null == child) {
			return(null);
		}
		Text text = child.GetComponent<Text> ();
		if (null == text) {
			// ダメダメ
		}
		return(text);
	}

	private GameObject get_child_object(GameObject _parent, string _child_path)
	{
		Transform child = _parent.transform.FindChild(_child_path);
		if (null == child) {
			return(null);
		}
		return(child.gameObject);
	}

	/// <summary>
	/// ステータス値セット処理
	/// </summary>
	/// <param name="_value">Value.</param>
	/// <param name="_color">文字色</param>
	public void SetValue(int _value, TextColor _color)
	{
		int color = (int)_color;
		// Any out-of-range color falls back to White.
		if (color < 0 || color >= (int)TextColor.Max) {
			color = 0;
		}
		num_text.color = a_color [color];
		num_text.text = _value.ToString ();
	}

	/// <summary>
	/// 追加分のステータス値セット。0だと非表示
	/// </summary>
	/// <param name="_value">Value.</param>
	public void SetBonusValue(int _value)
	{
		if (0 == _value) {
			bonus_text.gameObject.SetActive(false);
			return;
		}
		bonus_text.gameObject.SetActive(true);
		bonus_text.color = (_value > 0) ? color_bonus_plus : color_bonus_minus;
		// The custom format prints +5 for 5 and -3 for -3; its zero section is empty, but zero is
		// already hidden above.
		bonus_text.text = _value.ToString("+#;-#;");
	}

	/// <summary>
	/// +か-のボタンのアクティブ状態をセット
	/// </summary>
	/// <param name="_type">+か-</param>
	/// <param name="_is_active">アクティブにするか</param>
	public void SetButtonActive(PlusMinusButtonSet.ButtonType _type, bool _is_active)
	{
		plus_minus_button.SetActive (_type, _is_active);
	}

}
