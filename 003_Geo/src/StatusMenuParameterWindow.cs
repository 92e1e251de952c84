/*
 * Drives the status menu's parameter page. The constructor looks up each Text, RectTransform and
 * CommonButton under the window root by a fixed child path, caches them in fields, and fills the
 * static labels with TextDataManager menu and symbol texts. Callers then push numbers through
 * SetValue, SetFractionValue, SetBaseParamValue and SetName. Each of these switches on a
 * StatusMenuParams type and writes to the matching cached field, so the constructor must run first
 * and the child paths must match the window's hierarchy. The close and upgrade buttons hand
 * control back to StatusMenuManager, and SetActive shows or hides the whole root.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatusMenuParameterWindow {
	/// <summary>
	/// Every path is relative to window_root and is resolved with Transform.FindChild; if a node in
	/// the hierarchy is renamed, the matching field stays null or its label is never written.
	/// </summary>
	private const string path_close_button = "SMB_Close";

	private const string path_go_upgrade = "RightSide/ParamWindow/BaseParam/GoDeal";
	private const string path_go_upgrade_label = "RightSide/ParamWindow/BaseParam/GoDeal/Text";

	private const string path_name_text = "LeftSide/Name/Text";
	private const string path_name_lavel = "LeftSide/Name/Label";
	private const string path_level_text = "LeftSide/Exp/DotBack/Text";
	private const string path_level_label = "LeftSide/Exp/DotBack/Label";
	private const string path_current_exp_text = "LeftSide/Exp/Current/Text";
	private const string path_current_exp_label = "LeftSide/Exp/Current/Label";
	private const string path_need_exp_text = "LeftSide/Exp/Need/Text";
	private const string path_need_exp_label = "LeftSide/Exp/Need/Label";
	private const string path_action_label = "LeftSide/ActionPoint/Label";
	private const string path_action_text = "LeftSide/ActionPoint/NumPoint";
	private const string path_action_gauge = "LeftSide/ActionPoint/GaugeBar";
	/// <summary>
	/// Width of the action gauge's sizeDelta when full. SetFractionValue multiplies the clamped
	/// current/max ratio by it, so 30 of 120 gives 0.25 * 796 = 199.
	/// </summary>
	private const float action_gauge_max_width = 796.0f;
	private const string path_regene_act_label = "LeftSide/ActionPoint/Regene/Label";
	private const string path_regene_act_minute = "LeftSide/ActionPoint/Regene/Min";
	private const string path_regene_act_colon = "LeftSide/ActionPoint/Regene/Colon";
	private const string path_regene_act_second = "LeftSide/ActionPoint/Regene/Sec";
	private const string path_hp_label = "LeftSide/HitPoint/Label";
	private const string path_hp_text = "LeftSide/HitPoint/NumPoint";
	private const string path_hp_gauge = "LeftSide/HitPoint/GaugeBar";
	/// <summary>
	/// Full width of the HP gauge; the OP gauge uses the same width, and neither gauge's height is
	/// changed by this class.
	/// </summary>
	private const float hp_gauge_max_width = 376.0f;
	private const string path_op_label = "LeftSide/OraclePoint/Label";
	private const string path_op_text = "LeftSide/OraclePoint/NumPoint";
	private const string path_op_gauge = "LeftSide/OraclePoint/GaugeBar";
	private const float op_gauge_max_width = 376.0f;

	private const string path_recovery_point_text = "LeftSide/RecoveryPoint/Text";
	private const string path_recovery_point_label = "LeftSide/RecoveryPoint/Label";

	private const string path_melee_text = "RightSide/ParamWindow/Attack_0/NumText";
	private const string path_melee_label = "RightSide/ParamWindow/Attack_0/TitleBack/Text";
	private const string path_gunpower_text = "RightSide/ParamWindow/Attack_1/NumText";
	private const string path_gunpower_label = "RightSide/ParamWindow/Attack_1/TitleBack/Text";
	private const string path_critical_text = "RightSide/ParamWindow/Attack_2/NumText";
	private const string path_critical_label = "RightSide/ParamWindow/Attack_2/TitleBack/Text";

	private const string path_venom_label = "RightSide/ParamWindow/Regist_0/TitleBack/Text";
	private const string path_venom_text = "RightSide/ParamWindow/Regist_0/NumText";
	private const string path_d_venom_label = "RightSide/ParamWindow/Regist_1/TitleBack/Text";
	private const string path_d_venom_text = "RightSide/ParamWindow/Regist_1/NumText";
	private const string path_leak_label = "RightSide/ParamWindow/Regist_2/TitleBack/Text";
	private const string path_leak_text = "RightSide/ParamWindow/Regist_2/NumText";
	private const string path_f_leak_label = "RightSide/ParamWindow/Regist_3/TitleBack/Text";
	private const string path_f_leak_text = "RightSide/ParamWindow/Regist_3/NumText";
	private const string path_jamming_label = "RightSide/ParamWindow/Regist_4/TitleBack/Text";
	private const string path_jamming_text = "RightSide/ParamWindow/Regist_4/NumText";
	private const string path_stun_label = "RightSide/ParamWindow/Regist_5/TitleBack/Text";
	private const string path_stun_text = "RightSide/ParamWindow/Regist_5/NumText";

	private const string path_base_param_label = "RightSide/ParamWindow/BaseParam/TitleBack/Label";
	private const string path_pap_label = "RightSide/ParamWindow/BaseParam/TitleBack/LabelPAP";
	private const string path_pap_text = "RightSide/ParamWindow/BaseParam/TitleBack/NumPAP";
	private const string path_power_text = "RightSide/ParamWindow/BaseParam/Param_0/NumText";
	private const string path_dex_text = "RightSide/ParamWindow/BaseParam/Param_1/NumText";
	private const string path_mind_text = "RightSide/ParamWindow/BaseParam/Param_2/NumText";
	private const string path_vit_text = "RightSide/ParamWindow/BaseParam/Param_3/NumText";
	private const string path_wisdom_text = "RightSide/ParamWindow/BaseParam/Param_4/NumText";
	private const string path_luck_text = "RightSide/ParamWindow/BaseParam/Param_5/NumText";

	private const string path_alpha_window_title = "RightSide/Menu/Text";

	/// <summary>
	/// Root that every child lookup and SetActive go through, so it must not be null when the
	/// constructor runs.
	/// </summary>
	private GameObject window_root = null;
	private CommonButton button_close = null;
	private CommonButton button_go_upgrade = null;

	private Text name_text = null;
	private Text level_text = null;
	private Text current_exp_text = null;
	private Text need_exp_text = null;
	private Text action_text = null;
	private RectTransform action_gauge = null;
	private Text regene_act_minute = null;
	private Text regene_act_second = null;
	private Text hp_text = null;
	private RectTransform hp_gauge = null;
	private Text op_text = null;
	private RectTransform op_gauge = null;
	private Text recovery_point_text = null;

	private Text melee_text = null;
	private Text gunpower_text = null;
	private Text critical_text = null;

	private Text venom_text = null;
	private Text d_venom_text = null;
	private Text leak_text = null;
	private Text f_leak_text = null;
	private Text jamming_text = null;
	private Text stun_text = null;

	private Text pap_text = null;
	private Text power_text = null;
	private Text dex_text = null;
	private Text mind_text = null;
	private Text vit_text = null;
	private Text wisdom_text = null;
	private Text luck_text = null;

	/// <summary>
	/// Text colors for the base parameters, chosen by get_base_param_color from the sign of the
	/// bonus: normal for zero, plus for positive, minus for negative.
	/// </summary>
	private Color32 color_base_normal = new Color32 (255, 255, 255, 255);
	private Color32 color_base_plus = new Color32 (255, 170, 135, 255);
	private Color32 color_base_minus = new Color32 (70, 170, 225, 255);

	// Use this for initialization
	public StatusMenuParameterWindow(GameObject _window_root)
	{
		// Caches all display targets and writes the localized labels once. Labels are not kept in
		// fields, so set_label_text resolves each path itself and skips a missing node. A button
		// handler is registered only when its CommonButton is found.
		window_root = _window_root;
		button_close = get_child_button (path_close_button);
		if (null != button_close) {
			button_close.SetResponse (on_event_close);
		}

		// 上限値アップボタン
		button_go_upgrade = get_child_button(path_go_upgrade);
		if(null != button_go_upgrade)
		{
			button_go_upgrade.SetResponse(on_event_go_upgrade);
		}
		//ボタン名セット
		set_label_text(path_go_upgrade_label, Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.StatusUpgrade));

		// 名前
		name_text = get_child_text(path_name_text);
		set_label_text(path_name_lavel, Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.StatusName));

		// Exp
		level_text = get_child_text(path_level_text);
		set_label_text (path_level_label, Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.StatusLV));
		current_exp_text = get_child_text(path_current_exp_text);
		set_label_text (path_current_exp_label, Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.StatusCurrentExp));
		need_exp_text = get_child_text(path_need_exp_text);
		set_label_text (path_need_exp_label, Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.StatusNeedExp));

		// 行動回数
		action_text = get_child_text(path_action_text);
		set_label_text(path_action_label, Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.MissionPoint));
		// The gauge RectTransforms are kept so SetFractionValue can resize them, and the minute
		// and second Texts receive the regeneration countdown from SetValue.
		action_gauge = get_child_rect(path_action_gauge);
		regene_act_minute = get_child_text(path_regene_act_minute);
		regene_act_second = get_child_text(path_regene_act_second);
		set_label_text(path_regene_act_label, Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.AtRegenerate));

		//Colonセット
		set_label_text(path_regene_act_colon, Singleton<TextDataManager>.Instance.GetSymbolText(WordsAndText.SymbolTextID.Colon));

		// HP
		hp_text = get_child_text(path_hp_text);
		set_label_text (path_hp_label, Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.HP));
		hp_gauge = get_child_rect(path_hp_gauge);
		// OP
		op_text = get_child_text(path_op_text);
		set_label_text (path_op_label, Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.OP));
		op_gauge = get_child_rect(path_op_gauge);
		recovery_point_text = get_child_text(path_recovery_point_text);
		set_label_text (path_recovery_point_label, Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.RecoveryPoint));

		// 打撃力
		melee_text = get_child_text(path_melee_text);
		set_label_text(path_melee_label, Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.MeleePower));
		// 射撃力
		gunpower_text = get_child_text(path_gunpower_text);
		set_label_text(path_gunpower_label, Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.GunPower));
		// クリティカル
		critical_text = get_child_text(path_critical_text);
		set_label_text(path_critical_label, Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.CriticalPercent));

		// 毒耐性
		set_label_text(path_venom_label, Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.VenomResist));
		venom_text = get_child_text(path_venom_text);
		// 猛毒耐性
		set_label_text (path_d_venom_label, Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.D_VenomResist));
		d_venom_text = get_child_text(path_d_venom_text);
		// 漏洩耐性
		set_label_text (path_leak_label, Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.LeakResist));
		leak_text = get_child_text(path_leak_text);
		// 劇漏洩耐性
		set_label_text (path_f_leak_label, Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.F_LeakResist));
		f_leak_text = get_child_text(path_f_leak_text);
		// ジャミング耐性
		set_label_text (path_jamming_label, Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.JammingResist));
		jamming_text = get_child_text(path_jamming_text);
		// スタン耐性
		set_label_text (path_stun_label, Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.StunResist));
		stun_text = get_child_text(path_stun_text);

		// ステータスポイント
		set_label_text(path_base_param_label, Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.BaseParam));
		set_label_text(path_pap_label, Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.PAP));
		pap_text = get_child_text(path_pap_text);

		// 基礎力
		power_text = get_child_text(path_power_text);
		// 技量
		dex_text = get_child_text(path_dex_text);
		// 精神力
		mind_text = get_child_text(path_mind_text);
		// 生命力
		vit_text = get_child_text(path_vit_text);
		// 知力
		wisdom_text = get_child_text(path_wisdom_text);
		// 幸運
		luck_text = get_child_text(path_luck_text);

		// アルファ表示のウィンドウタイトル
		set_label_text(path_alpha_window_title, Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.Parameter));
	}

	/// <summary>
	/// Returns null when the path does not exist under window_root or the node has no CommonButton;
	/// the constructor checks for null before registering handlers.
	/// </summary>
	private CommonButton get_child_button(string _path)
	{
		Transform child = window_root.transform.FindChild (_path);
		if (null == child) {
			return(null);
		}
		CommonButton button = child.gameObject.GetComponent<CommonButton> ();
		if (null == button) {
			// ダメダメ
		}
		return(button);
	}

	/// <summary>
	/// Same lookup as get_child_button but for a UI Text; the constructor stores a null result
	/// as-is in its fields.
	/// </summary>
	private Text get_child_text(string _path)
	{
		Transform child = window_root.transform.FindChild (_path);
		if (null == child) {
			return(null);
		}
		Text text = child.gameObject.GetComponent<Text> ();
		if (null == text) {
			// ダメダメ
		}
		return(text);
	}

	/// <summary>
	/// The gauge bars are resized through their RectTransform sizeDelta, so this returns that
	/// component, or null when the path is missing.
	/// </summary>
	private RectTransform get_child_rect(string _path)
	{
		Transform child = window_root.transform.FindChild (_path);
		if (null == child) {
			return(null);
		}
		RectTransform rect = child.gameObject.GetComponent<RectTransform> ();
		if (null == rect) {
			// ダメダメ
		}
		return(rect);
	}

	/// <summary>
	/// Writes a fixed label without keeping a reference to it; a missing node is ignored rather
	/// than reported.
	/// </summary>
	private void set_label_text(string _path, string _label_text)
	{
		Text text = get_child_text (_path);
		if (null != text) {
			text.text = _label_text;
		}
	}

	/// <summary>
	/// Plays the SE30002 sound and deactivates the whole status menu through StatusMenuManager, not
	/// only this page.
	/// </summary>
	private void on_event_close()
	{
		button_close.SetResponse (on_event_close);
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE (SoundManager.SoundId.SE30002);
		SingletonMonoBehaviour<StatusMenuManager>.Instance.SetActive(false);

	}

	/// <summary>
	/// After the same sound, switches StatusMenuManager to the Upgrade window; this page's own
	/// visibility is left to the manager.
	/// </summary>
	private void on_event_go_upgrade()
	{
		button_go_upgrade.SetResponse (on_event_go_upgrade);
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SoundId.SE30002);
		SingletonMonoBehaviour<StatusMenuManager>.Instance.ChangeWindow (StatusMenuManager.WindowState.Upgrade);
	}

	/// <summary>
	/// Shows or hides the root. Button colors are refreshed with SetDestinationColor only when the
	/// page becomes visible, and a button that was not found is skipped.
	/// </summary>
	public void SetActive(bool _is_active)
	{
		window_root.SetActive (_is_active);
		if (_is_active) {
			if (null != button_close) {
				button_close.SetDestinationColor ();
			}
			if (null != button_go_upgrade) {
				button_go_upgrade.SetDestinationColor ();
			}
		}
	}

	/// <summary>
	/// Writes one integer parameter to its cached Text. Types not handled here, such as the
	/// fraction types, fall through and change nothing. The target field is dereferenced without a
	/// null check, so its node must have been found in the constructor.
	/// </summary>
	public void SetValue(StatusMenuParams.ParamType _type, int _value)
	{
		switch (_type) {
		case StatusMenuParams.ParamType.Level:
			level_text.text = _value.ToString ();
			break;
		case StatusMenuParams.ParamType.MissionRecoverTime:
			{
				// The value is a count of seconds. The quotient by 60 goes to the minute text and
				// the remainder to the second text, each padded to two digits, so 125 shows 02 and
				// 05. Values of 6000 or more give three-digit minutes.
				int sec = _value / 60 ;
				int min = _value % 60 ;
				regene_act_minute.text = sec.ToString ().PadLeft (2, '0');
				regene_act_second.text = min.ToString ().PadLeft (2, '0');
			}
			break;
		case StatusMenuParams.ParamType.MeleeAttack:
			melee_text.text = _value.ToString ();
			break;
		case StatusMenuParams.ParamType.GunAttack:
			gunpower_text.text = _value.ToString ();
			break;
		case StatusMenuParams.ParamType.Critical:
			{
				// Divides by 100 and shows two decimals, so 1250 becomes 12.50 and 5 becomes 0.05.
				float additional_critical_percent = (float)_value * 0.01f;
				critical_text.text = additional_critical_percent.ToString("F2");
			}
			break;
		case StatusMenuParams.ParamType.Pap:
			pap_text.text = _value.ToString ();
			break;
		case StatusMenuParams.ParamType.Venom:
			venom_text.text = _value.ToString ();
			break;
		case StatusMenuParams.ParamType.DeadlyVenom:
			d_venom_text.text = _value.ToString ();
			break;
		case StatusMenuParams.ParamType.Leak:
			leak_text.text = _value.ToString ();
			break;
		case StatusMenuParams.ParamType.FatalLeak:
			f_leak_text.text = _value.ToString ();
			break;
		case StatusMenuParams.ParamType.Jamming:
			jamming_text.text = _value.ToString ();
			break;
		case StatusMenuParams.ParamType.Stun:
			stun_text.text = _value.ToString ();
			break;
		case StatusMenuParams.ParamType.RecoveryPoint:
			// The #,0 format groups thousands and still prints 0 for zero, so 1234567 shows as
			// 1,234,567, using the current culture's separator.
			recovery_point_text.text = _value.ToString("#,0");
			break;
		}

	}

	/// <summary>
	/// Handles values shown as a current and a maximum. For the gauge types it also scales the bar
	/// width and keeps the existing height.
	/// </summary>
	public void SetFractionValue(StatusMenuParams.ParamType _type, int _current_value, int _max_value)
	{
		switch (_type) {
		case StatusMenuParams.ParamType.Exp:
			// The #,# custom format prints an empty string for zero, so zero is special-cased to
			// "0"; 12345 becomes 12,345. Exp has no gauge here.
			current_exp_text.text = (0 == _current_value) ? ("0") : (string.Format("{0:#,#}", _current_value));
			need_exp_text.text = (0 == _max_value) ? ("0") : (string.Format("{0:#,#}", _max_value));
			break;
		case StatusMenuParams.ParamType.MissionPoint:
			action_text.text = create_fraction_format (_current_value, _max_value);
			// The width is the ratio times the full width: current 30 and max 120 give 0.25 * 796
			// = 199. A current above max is clamped to the full 796.
			action_gauge.sizeDelta = new Vector2 (calc_percent_with_clamp (_current_value, _max_value) * action_gauge_max_width, action_gauge.sizeDelta.y);
			break;
		case StatusMenuParams.ParamType.Hp:
			hp_text.text = create_fraction_format (_current_value, _max_value);
			hp_gauge.sizeDelta = new Vector2 (calc_percent_with_clamp (_current_value, _max_value) * hp_gauge_max_width, hp_gauge.sizeDelta.y);
			break;
		case StatusMenuParams.ParamType.Op:
			op_text.text = create_fraction_format (_current_value, _max_value);
			op_gauge.sizeDelta = new Vector2 (calc_percent_with_clamp (_current_value, _max_value) * op_gauge_max_width, op_gauge.sizeDelta.y);
			break;
		}
	}

	/// <summary>
	/// Shows the sum of base and bonus and colors it by the sign of the bonus alone. Base 20 with
	/// bonus -3 shows 17 in color_base_minus, and base 20 with bonus 0 shows 20 in
	/// color_base_normal.
	/// </summary>
	public void SetBaseParamValue(StatusMenuParams.BaseParamType _type, int _base_value, int _bonus_value)
	{
		switch (_type) {
		case StatusMenuParams.BaseParamType.Power:
			power_text.color = get_base_param_color(_bonus_value);
			power_text.text = (_base_value + _bonus_value).ToString();
			break;
		case StatusMenuParams.BaseParamType.Technic:
			dex_text.color = get_base_param_color(_bonus_value);
			dex_text.text = (_base_value + _bonus_value).ToString();
			break;
		case StatusMenuParams.BaseParamType.Mind:
			mind_text.color = get_base_param_color(_bonus_value);
			mind_text.text = (_base_value + _bonus_value).ToString();
			break;
		case StatusMenuParams.BaseParamType.Vitality:
			vit_text.color = get_base_param_color(_bonus_value);
			vit_text.text = (_base_value + _bonus_value).ToString();
			break;
		case StatusMenuParams.BaseParamType.Intelligence:
			wisdom_text.color = get_base_param_color(_bonus_value);
			wisdom_text.text = (_base_value + _bonus_value).ToString();
			break;
		case StatusMenuParams.BaseParamType.Luck:
			luck_text.color = get_base_param_color(_bonus_value);
			luck_text.text = (_base_value + _bonus_value).ToString();
			break;
		}
	}

	/// <summary>
	/// Only the Character name type is handled; any other type is ignored.
	/// </summary>
	public void SetName(StatusMenuParams.NameType _type, string _name)
	{
		switch (_type) {
		case StatusMenuParams.NameType.Character:
			name_text.text = _name;
			break;
		}
	}

	/// <summary>
	/// Joins current, the localized Slash symbol text and max, with no spaces or digit grouping, so
	/// 30 and 120 give 30, then the slash symbol, then 120.
	/// </summary>
	private string create_fraction_format(int _current, int _max)
	{
		return (_current.ToString () + Singleton<TextDataManager>.Instance.GetSymbolText(WordsAndText.SymbolTextID.Slash) + _max.ToString ());
	}

	/// <summary>
	/// Zero is checked first so that it gets the normal color; otherwise the sign picks the plus or
	/// minus color.
	/// </summary>
	private Color32 get_base_param_color(int _bonus_value)
	{
		if (0 == _bonus_value) {
			return(color_base_normal);
		}
		return((_bonus_value > 0) ? color_base_plus : color_base_minus);
	}

	/// <summary>
	/// Returns the fill ratio clamped to 0..1. A zero max returns 0 instead of dividing, which
	/// would give infinity or NaN. A negative current also clamps to 0. The int arguments are
	/// widened to float at the call.
	/// </summary>
	private float calc_percent_with_clamp(float _current, float _max)
	{
		if (0.0f == _max) {
			return(0.0f);
		}
		float current_percent = _current / _max;
		return(Mathf.Clamp (current_percent, 0.0f, 1.0f));
	}
}
