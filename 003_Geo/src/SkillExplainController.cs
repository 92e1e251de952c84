/*
 * Drives a skill-detail panel found at a fixed path in the UI hierarchy. Initialize caches the
 * panel's buttons and text components and writes its static labels. SettingUI fills the panel for
 * one factor id and learn state and wires the two action buttons to handlers that match that
 * state. The handlers open a confirmation box, or send an equip or unequip request to
 * FactorLearnParameterManager behind a loading indicator. On success, the result callbacks refresh
 * the skill menu, recompute the learn state and call SettingUI again, so the panel shows the new
 * level. The handlers read current_factor_id and learn_cost, which SettingUI sets, so SettingUI
 * has to run before any of those buttons responds.
 */
using UnityEngine;

public class SkillExplainController  {
	// Object Paths
	private const string path_skill_explain_root		= "SubMenu/SkillMenu/SkillExplain";
	private const string path_levelup_button			= "Buttons/SkillExplainButton_0";
	private const string path_equip_button				= "Buttons/SkillExplainButton_1";
	private const string path_return_button				= "SEB_Return";
	private const string path_skill_name				= "SkillName/Text";
	private const string path_level_num					= "SkillLevel/Text";
	private const string path_skill_effect_1			= "SkillEffect/Text_1";
	private const string path_skill_effect_2			= "SkillEffect/Text_2";
	private const string path_skill_effect_3			= "SkillEffect/Text_3";
	private const string path_skill_effect_4			= "SkillEffect/Text_4";
	private const string path_skill_effect_5			= "SkillEffect/Text_5";
	private const string path_skill_effect_6			= "SkillEffect/Text_6";
	private const string path_skill_effect_7			= "SkillEffect/Text_7";
	private const string path_skill_effect_8			= "SkillEffect/Text_8";
	private const string path_skill_comment				= "SkillComment/Text";
	private const string path_need_skill_1				= "SkillObtaining/Condition_0";
	private const string path_need_filter_1				= "SkillObtaining/Condition_0/Filter";
	private const string path_need_skill_name_1			= "SkillObtaining/Condition_0/SkillNameText";
	private const string path_need_level1				= "SkillObtaining/Condition_0/ConditionLevelText";
	private const string path_current_num1				= "SkillObtaining/Condition_0/CurrentLevelText";
	private const string path_need_skill_2				= "SkillObtaining/Condition_1";
	private const string path_need_filter_2				= "SkillObtaining/Condition_1/Filter";
	private const string path_need_skill_name_2			= "SkillObtaining/Condition_1/SkillNameText";
	private const string path_need_level2				= "SkillObtaining/Condition_1/ConditionLevelText";
	private const string path_current_num2				= "SkillObtaining/Condition_1/CurrentLevelText";
	private const string path_text_equip_button 		= "Buttons/SkillExplainButton_1/Text";
	private const string path_text_levelup_button_A 	= "Buttons/SkillExplainButton_0/Texts/Text_A";	
	private const string path_image_fp_icon   			= "Buttons/SkillExplainButton_0/Texts/Icon";		
	private const string path_text_levelup_button_B 	= "Buttons/SkillExplainButton_0/Texts/Text_B";	
	private const string path_effect_back				= "SkillEffect/BG";

	/// <summary>
	/// Used by SettingUI to size the effect background: a fixed width, the height of one effect
	/// row, and an extra margin.
	/// </summary>
	private const float effect_back_width = 1210f;
	private const float add_hight = 50f;
	private const float margin_hight = 10f;
	
	private const string path_text_learn_label			= "SkillObtaining/Label";
	private const string path_text_detail				= "Detail/Text";
	private const string path_text_level_label			= "SkillLevel/Icon";
	private const string path_text_efffect_lebel		= "SkillEffect/Label";
	private const string path_text_level_obtain_1		= "SkillObtaining/Condition_0/LabelLevel";
	private const string path_text_level_obtain_2		= "SkillObtaining/Condition_1/LabelLevel";
	
	GameObject			explain_root;
	CommonButton		button_levelup;
	CommonButton		button_equip;
	CommonButton		button_return;
	/// <summary>
	/// Set by SettingUI after a successful data lookup. The learn, equip, release and equip-result
	/// code all act on this id.
	/// </summary>
	int					current_factor_id;
	
	UnityEngine.UI.Text		skill_name;
	UnityEngine.UI.Text		skill_level_num;
	UnityEngine.UI.Text		skill_effect_1;
	UnityEngine.UI.Text		skill_effect_2;
	UnityEngine.UI.Text		skill_effect_3;
	UnityEngine.UI.Text		skill_effect_4;
	UnityEngine.UI.Text		skill_effect_5;
	UnityEngine.UI.Text		skill_effect_6;
	UnityEngine.UI.Text		skill_effect_7;
	UnityEngine.UI.Text		skill_effect_8;
	UnityEngine.UI.Text		skill_comment;
	GameObject			need_skill_1;
	GameObject			need_filter_1;
	UnityEngine.UI.Text		need_skill_name_1;
	UnityEngine.UI.Text		need_level_num_1;
	UnityEngine.UI.Text		current_level_num_1;
	GameObject			need_skill_2;
	GameObject			need_filter_2;
	UnityEngine.UI.Text		need_skill_name_2;
	UnityEngine.UI.Text		need_level_num_2;
	UnityEngine.UI.Text		current_level_num_2;
	UnityEngine.UI.Text		text_equip_button;
	UnityEngine.UI.Text		text_levelup_button_A;
	UnityEngine.UI.Image		image_fp_icon;
	UnityEngine.UI.Text		text_levelup_button_B;
	RectTransform			rect_effect_back;
	UnityEngine.UI.Text		text_learn_label;

	// 習得スキルの習得コスト
	int learn_cost;

	/// <summary>
	/// Local position of the level-up button when the equip button is visible. Assigning a Vector3
	/// to this Vector2 drops the zero z.
	/// </summary>
	Vector2 button_levelup_pos_default = new Vector3( -268f, 0, 0);

	/// <summary>
	/// Returns early if the root or any of the three buttons is missing, leaving all later fields
	/// unset. Only the return button gets its response here; SettingUI assigns responses to the
	/// other two according to the learn state. The fp icon object is used without a null check, so
	/// it must exist under the root.
	/// </summary>
	public void Initialize()
	{
		// Get Root GameObject
		explain_root = UIManager.FindChildObject(path_skill_explain_root);
		if (explain_root == null)
		{
                        return;
		}

		// Get Button GameObject
		GameObject return_button = this.get_game_obj_child(path_return_button);
		if ( return_button == null )
		{
			return;
		}
		this.button_return = return_button.GetComponent<CommonButton>();
		this.button_return.SetResponse( this.on_button_return );

		GameObject equip_button = this.get_game_obj_child(path_equip_button);
		if ( equip_button == null )
		{
			return;
		}
		this.button_equip = equip_button.GetComponent<CommonButton>();

		GameObject levelup_button = this.get_game_obj_child(path_levelup_button);
		if ( levelup_button == null )
		{
			return;
		}
		this.button_levelup = levelup_button.GetComponent<CommonButton>();
		
		GameObject effect_back = this.get_game_obj_child(path_effect_back);
		if(effect_back != null) {
			rect_effect_back = effect_back.GetComponent<RectTransform>();
		}
		
		skill_name =  this.get_child_text( path_skill_name );
		skill_level_num = this.get_child_text( path_level_num );
		skill_comment =  this.get_child_text( path_skill_comment );
		skill_effect_1 =  this.get_child_text( path_skill_effect_1 );
		skill_effect_2 =  this.get_child_text( path_skill_effect_2 );
		skill_effect_3 =  this.get_child_text( path_skill_effect_3 );
		skill_effect_4 =  this.get_child_text( path_skill_effect_4 );
		skill_effect_5 =  this.get_child_text( path_skill_effect_5 );
		skill_effect_6 =  this.get_child_text( path_skill_effect_6 );
		skill_effect_7 =  this.get_child_text( path_skill_effect_7 );
		skill_effect_8 =  this.get_child_text( path_skill_effect_8 );
		
		text_learn_label = this.get_child_text( path_text_learn_label );
		// The learn label text is written once here. SettingUI only toggles the label's
		// visibility.
		if(text_learn_label != null) {
			text_learn_label.text = Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.NeedFactor);
		}

		need_skill_1 = this.get_game_obj_child( path_need_skill_1 );
		need_filter_1 = this.get_game_obj_child( path_need_filter_1 );
		need_skill_name_1 = this.get_child_text( path_need_skill_name_1 );
		need_level_num_1 = this.get_child_text( path_need_level1 );
		current_level_num_1 = this.get_child_text( path_current_num1 );
		
		need_skill_2 = this.get_game_obj_child( path_need_skill_2 );
		need_filter_2 = this.get_game_obj_child( path_need_filter_2 );
		need_skill_name_2 = this.get_child_text( path_need_skill_name_2 );
		need_level_num_2 = this.get_child_text( path_need_level2 );
		current_level_num_2 = this.get_child_text( path_current_num2 );
		
		text_equip_button = this.get_child_text( path_text_equip_button );
		text_levelup_button_A = this.get_child_text( path_text_levelup_button_A );
		text_levelup_button_B = this.get_child_text( path_text_levelup_button_B );	
			
		GameObject gobj_icon = this.get_game_obj_child( path_image_fp_icon );
		image_fp_icon = gobj_icon.GetComponent<UnityEngine.UI.Image>();
		
		set_text(path_text_detail, 			Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.FactorDetail));
		set_text(path_text_level_label, 		Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.StatusLV));
		set_text(path_text_efffect_lebel, 	Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.Effective));
		set_text(path_text_level_obtain_1, 	Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.StatusLV));	
		set_text(path_text_level_obtain_2, 	Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.StatusLV));	
	}
	
	/// <summary>
	/// Resolves a path relative to the explain root with Transform.Find. Returns null when the root
	/// was not found or when nothing matches the path.
	/// </summary>
	GameObject get_game_obj_child(string _child_path)
	{
		if ( this.explain_root == null )
		{
			// Skip
			return null;
		}
		
		Transform child_trans = this.explain_root.transform.Find(_child_path);
		
		if (child_trans == null)
		{
			return null;
		}
		return child_trans.gameObject;
	}
	
	/// <summary>
	/// Returns null if either the object or its Text component is missing. Callers such as
	/// SettingUI use the result without checking it.
	/// </summary>
	UnityEngine.UI.Text get_child_text(string _child_path)
	{
		GameObject obj = get_game_obj_child( _child_path );
		if(obj == null ) {
			return null;
		}
		
		UnityEngine.UI.Text child_text = obj.GetComponent<UnityEngine.UI.Text>();
		if(child_text == null ) {
			return null;
		}
		
		return child_text;
	}
	
	/// <summary>
	/// Quietly does nothing when the object or its Text component is missing, so absent static
	/// labels never throw.
	/// </summary>
	void set_text(string _path, string _message) {
		GameObject obj = get_game_obj_child( _path );
		if(obj == null ) {
			return;
		}
		
		UnityEngine.UI.Text text = obj.GetComponent<UnityEngine.UI.Text>();
		if(text == null ) {
			return;
		}
		
		text.text = _message;
	}
	
	/// <summary>
	/// Returns early when the requested state already matches, so the return button's color refresh
	/// only runs on an actual change.
	/// </summary>
	public void SetActive(bool _is_active)
	{
		if ( this.explain_root == null )
		{
			// Skip
			return;
		}
		
		if ( this.explain_root.activeSelf == _is_active )
		{
			// Skip
			return;
		}
		
		this.explain_root.SetActive(_is_active);
		this.button_return.SetDestinationColor();
	}
	
	/// <summary>
	/// An id of 0 is rejected before any lookup. The skill level read next selects which level's UI
	/// data TryGetSkillDataForUI returns.
	/// </summary>
	public void SettingUI(int _factor_id, SkillLearnState _learn_state)
	{
		if ( _factor_id == 0 )
		{
			// データ異常
			return;
		}

        int factor_level = SingletonMonoBehaviour<FactorLearnParameterManager>.Instance.GetFactorLevel(_factor_id);

		// スキル情報の取得
		SkillDataManager.SkillDataForUI data;
		if ( Singleton<SkillDataManager>.Instance.TryGetSkillDataForUI(_factor_id, factor_level, out data) == false )
		{
			return;
		}

		if ( data == null )
		{
			return;
		}

		// The id is stored only after the data lookup succeeds. On failure the panel keeps the
		// previous id and its displayed contents.
		this.current_factor_id = _factor_id;

        // Both premise levels are fetched up front, even for premises whose isValidData is false.
        // Each value is only displayed inside its valid branch.
        int premise1_level = SingletonMonoBehaviour<FactorLearnParameterManager>.Instance.GetFactorLevel(data.premise1.factorID);
        int premise2_level = SingletonMonoBehaviour<FactorLearnParameterManager>.Instance.GetFactorLevel(data.premise2.factorID);

		// 基本情報の設定
		skill_name.text = data.skillName;
		skill_level_num.text = data.skillLevel.ToString();
		skill_effect_1.text = data.effectText1;
		skill_effect_2.text = data.effectText2;
		skill_effect_3.text = data.effectText3;
		skill_effect_4.text = data.effectText4;
		skill_effect_5.text = data.effectText5;
		skill_effect_6.text = data.effectText6;
		skill_effect_7.text = data.effectText7;
		skill_effect_8.text = data.effectText8;
		// スキル効果背景サイズを変更
		int hight_num = (int)((data.validEffectNum + 1) * 0.5f);
		float size_hight = hight_num * add_hight + margin_hight;
		rect_effect_back.sizeDelta = new Vector2(effect_back_width, size_hight);
		
		skill_comment.text = data.fravorText;

		// 必要スキル情報
        if(data.premise1.isValidData) {
			this.need_skill_1.SetActive( true );
			need_skill_name_1.text = data.premise1.factorName;
			need_level_num_1.text = data.premise1.needLevel.ToString();
			current_level_num_1.text = string.Format( Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.SkillLevelCurrent), premise1_level );
			if(premise1_level >= data.premise1.needLevel) {
				need_filter_1.SetActive(false);
			} else {
				need_filter_1.SetActive(true);
			}
			text_learn_label.gameObject.SetActive(true);
		} else {
			this.need_skill_1.SetActive( false );
			text_learn_label.gameObject.SetActive(false);
		}

        // Same layout as premise 1, except the shared learn label is left unchanged.
        if (data.premise2.isValidData)
		{
			this.need_skill_2.SetActive( true );
			need_skill_name_2.text = data.premise2.factorName;
			need_level_num_2.text = data.premise2.needLevel.ToString();
			current_level_num_2.text = string.Format( Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.SkillLevelCurrent), premise2_level );
			if(premise2_level >= data.premise2.needLevel) {
				need_filter_2.SetActive(false);
			} else {
				need_filter_2.SetActive(true);
			}
		}
		else
		{
			this.need_skill_2.SetActive( false );
		}

		// The current factor points gate the learn and level-up buttons below. learn_cost is kept
		// for the confirmation message.
		int fp_point = SingletonMonoBehaviour<PlayerStatusManager>.Instance.currentFactorPoint;
		this.learn_cost = data.learnCost;

		// ボタン情報設定
		switch ( _learn_state )
		{
			case SkillLearnState.Learned:
				// レベルアップ可能の場合
				if ( ( data.skillLevel < data.skillLevelMax ) && ( fp_point >= data.learnCost ) )
				{
					this.button_levelup.SetResponse( this.on_button_levelup );
				}
				else
				{
					this.button_levelup.SetDeactive();
				}
				this.set_learn_button_text( Singleton<TextDataManager>.Instance.GetChoiceText(WordsAndText.ChoiceTextID.LevelUp), data.learnCost);
				
				this.text_equip_button.text = Singleton<TextDataManager>.Instance.GetChoiceText(WordsAndText.ChoiceTextID.SetSomthing);
				this.button_equip.SetResponse( this.on_button_equip );
				break;

			case SkillLearnState.Learnable:
				// 習得可能の場合
				if ( ( fp_point >= data.learnCost ) )
				{
					this.button_levelup.SetResponse( this.on_button_learn );
				}
				else
				{
					this.button_levelup.SetDeactive();
				}
				this.set_learn_button_text(Singleton<TextDataManager>.Instance.GetChoiceText(WordsAndText.ChoiceTextID.Learn) , data.learnCost);
				

				this.text_equip_button.text = Singleton<TextDataManager>.Instance.GetChoiceText(WordsAndText.ChoiceTextID.SetSomthing);
				this.button_equip.SetDeactive();
				break;

			case SkillLearnState.Equipped:
				// レベルアップ可能の場合
				if ( ( data.skillLevel < data.skillLevelMax ) && ( fp_point >= data.learnCost ) )
				{
					this.button_levelup.SetResponse( this.on_button_levelup );
				}
				else
				{
					this.button_levelup.SetDeactive();
				}
				this.set_learn_button_text( Singleton<TextDataManager>.Instance.GetChoiceText(WordsAndText.ChoiceTextID.LevelUp), data.learnCost);
				this.text_equip_button.text = Singleton<TextDataManager>.Instance.GetChoiceText(WordsAndText.ChoiceTextID.ReleaseSomething);
				this.button_equip.SetResponse( this.on_button_release );
				break;

			case SkillLearnState.Impossible:
				this.button_levelup.SetDeactive();
				this.set_learn_button_text(Singleton<TextDataManager>.Instance.GetChoiceText(WordsAndText.ChoiceTextID.Learn) , data.learnCost);
				this.text_equip_button.text = Singleton<TextDataManager>.Instance.GetChoiceText(WordsAndText.ChoiceTextID.SetSomthing);
				this.button_equip.SetDeactive();
				break;
		}

		// 専用武器の場合該当ボタンを非表示に
		FactorMainCategory category = Singleton<SkillDataManager>.Instance.GetCaterogy( _factor_id );
		if( category == FactorMainCategory.Gear ) {
			this.button_equip.gameObject.SetActive(false);
			this.button_levelup.transform.localPosition = Vector3.zero;
		} else {
			this.button_equip.gameObject.SetActive(true);
			this.button_levelup.transform.localPosition = button_levelup_pos_default;
		}
	}
	
	/// <summary>
	/// Lays out text A, the icon and text B left to right, starting at minus half their combined
	/// preferred width. For example, widths 100, 20 and 80 give a total of 200, so A is at -100,
	/// the icon at 0 and B at 20. Widths are read right after the text is set, so the layout
	/// follows the new strings.
	/// </summary>
	void set_learn_button_text(string _state, int _cost ) {
		text_levelup_button_A.text = string.Format( "{0}{1}", _state, Singleton<TextDataManager>.Instance.GetSymbolText(WordsAndText.SymbolTextID.BeginningParenthesis));
		text_levelup_button_B.text = string.Format( "{0}{1}{2}", Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.Consume), _cost.ToString(),  Singleton<TextDataManager>.Instance.GetSymbolText(WordsAndText.SymbolTextID.ClosedParenthesis));
		
		float parenthesis_width = text_levelup_button_A.preferredWidth + text_levelup_button_B.preferredWidth + image_fp_icon.preferredWidth;
		
		text_levelup_button_A.rectTransform.anchoredPosition = new Vector2(parenthesis_width * -0.5f, 0f);
		image_fp_icon.rectTransform.anchoredPosition = new Vector2(parenthesis_width * -0.5f + text_levelup_button_A.preferredWidth, 0f);
		text_levelup_button_B.rectTransform.anchoredPosition = new Vector2(parenthesis_width * -0.5f + text_levelup_button_A.preferredWidth + image_fp_icon.preferredWidth, 0f);
	}

	/// <summary>
	/// Formats the confirmation message with learn_cost, the name of current_factor_id and the
	/// Learn label. The actual request is only sent if the player chooses Yes.
	/// </summary>
	void on_button_learn()
	{
		// 連打防止
		this.button_levelup.SetResponse( this.on_button_learn );
		
		// SE再生
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE( SoundManager.SE_SYS_ENTER1 );
		
		string button_label = Singleton<TextDataManager>.Instance.GetChoiceText(WordsAndText.ChoiceTextID.Learn);
		
		string text = string.Format( Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.ConfirmConsumeFP), this.learn_cost,  Singleton<SkillDataManager>.Instance.GetFactorName(this.current_factor_id), button_label);
		this.show_learn_check_window( text );
	}

	/// <summary>
	/// Identical to on_button_learn, except the message uses the LevelUp label. Both confirm
	/// through the same learn request.
	/// </summary>
	void on_button_levelup()
	{
		// 連打防止
		this.button_levelup.SetResponse( this.on_button_levelup );
		
		// SE再生
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE( SoundManager.SE_SYS_ENTER1 );
		
		string button_label = Singleton<TextDataManager>.Instance.GetChoiceText(WordsAndText.ChoiceTextID.LevelUp);
		
		string text = string.Format(Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.ConfirmConsumeFP), this.learn_cost, Singleton<SkillDataManager>.Instance.GetFactorName(this.current_factor_id), button_label);
		this.show_learn_check_window( text );
	}
	
	/// <summary>
	/// Opens a two-choice box. Yes runs exec_factor_learn. No only plays the cancel sound, so the
	/// panel is left unchanged.
	/// </summary>
	void show_learn_check_window(string _message) {
		ParamMessageBox param = new ParamMessageBox();
		param.SetParameters( MessageBoxType.Selections2, _message, true, ParamMessageBox.AlphaStrength.MIDDLE, TextAnchor.MiddleCenter );
		param.AddButtonParamater( Singleton<TextDataManager>.Instance.GetChoiceText(WordsAndText.ChoiceTextID.Yes), true, this.exec_factor_learn);
		param.AddButtonParamater( Singleton<TextDataManager>.Instance.GetChoiceText(WordsAndText.ChoiceTextID.No), true, this.play_cancel_se );
		SingletonMonoBehaviour<MessageBoxManager>.Instance.CreateMessageBox( param );
	}
	
	/// <summary>
	/// The loading indicator stays up until callback_learn_result hides it.
	/// </summary>
	void exec_factor_learn() {
		// ローディング開始
		SingletonMonoBehaviour<UILoadingManager>.Instance.Show();
		SingletonMonoBehaviour<FactorLearnParameterManager>.Instance.ReqLearn( this.current_factor_id, this.callback_learn_result );
	}
	
	void play_cancel_se() {
		// SE再生
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE( SoundManager.SE_SYS_CANCEL1 );

	}

	/// <summary>
	/// A failed request only hides the loading indicator. On success, the skill menu is refreshed
	/// before the state is recomputed, and the panel is rebuilt for the returned factor id. A
	/// returned level of 1 counts as a first learn and uses the Learn label; any other level uses
	/// LevelUp.
	/// </summary>
	void callback_learn_result(bool _success, int _factor_id, int _level)
	{
		// ローディング終了
		SingletonMonoBehaviour<UILoadingManager>.Instance.Hide();
		
		if ( _success == false )
		{
			return;
		}
		// SE再生
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE( SoundManager.SE_SYS_SKILLUP );

		SingletonMonoBehaviour<SkillMenuManager>.Instance.RefleshSkillLearnState();
		
		// 習得状態を計算
		SkillLearnState state = SingletonMonoBehaviour<FactorLearnParameterManager>.Instance.CalcFactorLearnState( _factor_id );
		// 再取得処理
		this.SettingUI( _factor_id, state );
		
		// 成功メッセージ
		string button_label = _level == 1 ? Singleton<TextDataManager>.Instance.GetChoiceText(WordsAndText.ChoiceTextID.Learn) : Singleton<TextDataManager>.Instance.GetChoiceText(WordsAndText.ChoiceTextID.LevelUp);
		
		string factor_name = Singleton<SkillDataManager>.Instance.GetFactorName( _factor_id );
		string message = string.Format( Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.Complete1of0), factor_name, button_label );
		ParamMessageBox param = new ParamMessageBox();
		// Overwrite mode is enabled for this result box.
		param.SetOverwrite( ParamMessageBox.OverwriteMode.Enable );
		param.SetParameters( MessageBoxType.Selections1, message, true, ParamMessageBox.AlphaStrength.MIDDLE, TextAnchor.MiddleCenter );
		param.AddButtonParamater( Singleton<TextDataManager>.Instance.GetChoiceText(WordsAndText.ChoiceTextID.Confirm), true, this.play_confirm_se );
		SingletonMonoBehaviour<MessageBoxManager>.Instance.CreateMessageBox( param );
	}
	
	void play_confirm_se()
	{
		// SE再生
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE( SoundManager.SE_SYS_ENTER1 );
	}

	/// <summary>
	/// Sends the equip request behind a loading indicator. The result is handled by
	/// callback_equip_result, which release also uses.
	/// </summary>
	void on_button_equip()
	{
		// SE再生
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE( SoundManager.SE_SYS_ENTER1 );
		
		// 連打防止
		this.button_equip.SetResponse( this.on_button_equip );

		// ローディング開始
		SingletonMonoBehaviour<UILoadingManager>.Instance.Show();
		
		SingletonMonoBehaviour<FactorLearnParameterManager>.Instance.ReqEquipFactor( this.current_factor_id, this.callback_equip_result );
	}

	/// <summary>
	/// Unlike the learn callback, this one has no factor id argument. It rebuilds the panel from
	/// current_factor_id, so that id must still be the one the request was sent for.
	/// </summary>
	void callback_equip_result(bool _success)
	{
		// ローディング終了
		SingletonMonoBehaviour<UILoadingManager>.Instance.Hide();
		
		if ( _success == false )
		{
			return;
		}

		SingletonMonoBehaviour<SkillMenuManager>.Instance.RefleshSkillLearnState();
		
		// 習得状態を計算
		SkillLearnState state = SingletonMonoBehaviour<FactorLearnParameterManager>.Instance.CalcFactorLearnState( this.current_factor_id );
		// 再取得処理
		this.SettingUI( this.current_factor_id, state );
	}

	/// <summary>
	/// Mirrors on_button_equip but sends an unequip request. The panel is rebuilt through the same
	/// callback.
	/// </summary>
	void on_button_release()
	{
		// SE再生
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE( SoundManager.SE_SYS_ENTER1 );
		
		// 連打防止
		this.button_equip.SetResponse( this.on_button_release );

		// ローディング開始
		SingletonMonoBehaviour<UILoadingManager>.Instance.Show();
		
		SingletonMonoBehaviour<FactorLearnParameterManager>.Instance.ReqUnequipFactor( this.current_factor_id, this.callback_equip_result );
	}

	/// <summary>
	/// Hides the panel through SetActive, which also refreshes the return button's color once the
	/// state actually changes.
	/// </summary>
	void on_button_return()
	{
		// SE再生
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE( SoundManager.SE_SYS_CANCEL1 );
		
		// 連打防止
		this.button_return.SetResponse( this.on_button_return );

		this.SetActive( false );
	}
}
