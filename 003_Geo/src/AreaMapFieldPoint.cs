/*
 * A map marker for one field spawn point. Create places it, colours its dot and blinking light by
 * whether the field is in battle, and writes the field name, adding an icon beside the name for
 * the HimalayanBranch_Lobby model. A press opens a Yes/No message box that describes the field;
 * Yes runs change_scene and No runs select_cancel. The constructor must have found the child
 * objects before Create uses them, and the spawn_id stored by Create is what the press handlers
 * read later.
 */
using UnityEngine;
using UnityEngine.UI;
using WordsAndText;

public class AreaMapFieldPoint {
	const string	path_text_name		= "Text";
	const string	path_point_dot		= "DotLine";
	const string	path_point_light	= "Point";
	const string    path_taldavex_icon	= "Icon";

	/// <summary>
	/// Each *_clear colour differs from its partner only in alpha, 255 against 200, and StartBlink
	/// gets each pair along with the two scales.
	/// </summary>
	UnityEngine.Color32 color_buttle		= new UnityEngine.Color32(255, 245, 000, 255);
	UnityEngine.Color32 color_buttle_clear	= new UnityEngine.Color32(255, 245, 000, 200);
	UnityEngine.Color32 color_city_dot		= new UnityEngine.Color32(000, 255, 000, 255);
	UnityEngine.Color32 color_city			= new UnityEngine.Color32(100, 255, 255, 255);
	UnityEngine.Color32 color_city_clear	= new UnityEngine.Color32(100, 255, 255, 200);
	UnityEngine.Vector2 blink_scale_max		= new UnityEngine.Vector2(1.2f, 1.2f);
	UnityEngine.Vector2	blink_scale_min		= UnityEngine.Vector2.one;

	const float icon_horizontal_size	= 52.0f;
	const float duaring_icon_text		=  4.0f;
	const float blink_interval			=  1.2f;

	FieldPlayerSpawnID spawn_id = new FieldPlayerSpawnID();

	GameObject	root_obj	= null;
	RectTransform rect_root = null;
	CommonButton button		= null;
	Text		text_name	= null;
	Image		point_dot	= null;
    SimpleBlinkUIAnimation blink;
	RectTransform taldavex_icon = null;

	/// <summary>
	/// Children are looked up in a fixed order, and the constructor returns at the first one
	/// missing, so every later reference stays null. Each new instance adds a
	/// SimpleBlinkUIAnimation to the Point child.
	/// </summary>
	public AreaMapFieldPoint(GameObject _root_obj) {
		root_obj	= _root_obj;
		rect_root	= root_obj.GetComponent<RectTransform>();
		button		= root_obj.GetComponent<CommonButton>();

		GameObject go = get_child_obj(path_text_name);
		if( null == go ) { return; }
		text_name	= go.GetComponent<Text>();

		go = get_child_obj(path_point_dot);
		if( null == go ) { return; }
		point_dot = go.GetComponent<Image>();

		go = get_child_obj(path_point_light);
		if( null == go ) { return; }
        blink = go.AddComponent<SimpleBlinkUIAnimation>() as SimpleBlinkUIAnimation;

		go = get_child_obj(path_taldavex_icon);
		if(null == go) { return; }
		taldavex_icon = go.GetComponent<RectTransform>();
	}

	public FieldPlayerSpawnID spawnId { get { return spawn_id; } }

	GameObject get_child_obj( string _path ) {
		// FindChild resolves _path relative to the root only, and a missing child yields null
		// here.
		Transform tr = root_obj.transform.FindChild(_path);
		if( null == tr ) { return null; }
		return tr.gameObject;
	}
	
	// 初期化
	public void Create( FieldPlayerSpawnID _spawn_id, UnityEngine.Vector2 _position ) {
		if(FieldPlayerSpawnID.NONE == _spawn_id) { return; }
		root_obj.SetActive(true);
		
		spawn_id = _spawn_id;
		// The spawn point is turned into a field set id, which the battle state, field model and
		// reasonable level lookups all take.
		ushort field_set_id = Singleton<FieldDataManager>.Instance.GetFieldSetIdFromSpawnPoint(_spawn_id);

		bool is_battle = Singleton<FieldDataManager>.Instance.GetIsFieldStateBattle(field_set_id);
		if(is_battle) {
			point_dot.color = color_buttle;
			blink.StartBlink(blink_scale_max, blink_scale_min, color_buttle, color_buttle_clear, blink_interval);
		} else {
			point_dot.color = color_city_dot;
			blink.StartBlink(blink_scale_max, blink_scale_min, color_city, color_city_clear, blink_interval);
		}
		rect_root.anchoredPosition = _position;

		text_name.text = Singleton<FieldDataManager>.Instance.GetFieldName(spawn_id);
		FieldModelId fi_id = Singleton<FieldDataManager>.Instance.GetFieldModelId(field_set_id);
		if(fi_id == FieldModelId.HimalayanBranch_Lobby) {
			taldavex_icon.gameObject.SetActive(true);
			text_name.alignment = TextAnchor.MiddleLeft;
			// Example: a preferredWidth of 100 gives (100 + 52 + 8) * -0.5 = -80, so the icon goes
			// to x -80 and the left-aligned text to -80 + 52 + 4 = -24.
			float check_text = text_name.preferredWidth + icon_horizontal_size + 8;
			check_text *= -0.5f;
			taldavex_icon.anchoredPosition = new Vector2(check_text, 0);
			text_name.GetComponent<RectTransform>().anchoredPosition = new Vector2(check_text + icon_horizontal_size + duaring_icon_text, 0);
		} else {
			// This undoes any earlier lobby layout when a marker is reused for another field.
			taldavex_icon.gameObject.SetActive(false);
			text_name.alignment = TextAnchor.MiddleCenter;
			text_name.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
		}

		if( null != button ) { button.SetResponse( on_button_point ); }
	}

	// 移動
	void change_scene() {
		// The battle check is repeated here, so the extra sound follows the field's state at the
		// moment Yes is pressed.
		SingletonDeletableMonoBehaviour<AreaMapManager>.Instance.ChangeLockMode( AreaMapManager.LockMode.ExitScene, true );

		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_ENTER1);
		ushort field_set_id = Singleton<FieldDataManager>.Instance.GetFieldSetIdFromSpawnPoint(spawn_id);
		if(Singleton<FieldDataManager>.Instance.GetIsFieldStateBattle(field_set_id)) {
			// ボスがいるとき
			SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_BTL_MT_HELICOPTER);
		}
		SingletonDeletableMonoBehaviour<MainMenuManager>.Instance.ChangeToField( spawn_id );
	}

	void select_cancel() {
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_CANCEL1);
		button.SetResponse( on_button_point );
	}

	// 表示を消す
	public void Hide() {
		root_obj.SetActive(false);
	}

	void on_button_point() {
		// The response is set again before any early return, so a press that is ignored below
		// still leaves the handler registered.
		button.SetResponse( on_button_point );

		// Presses are ignored while a sub menu or a message box is up, which also stops a second
		// dialog from opening over the first.
		if( SingletonMonoBehaviour<SubMenuManager>.Instance.isOpen ) { return; }
		if( SingletonMonoBehaviour<MessageBoxManager>.Instance.isAwake ) { return; }

		bool enable_cancel = true;
		// In these two tutorial modes the No choice is created disabled, so the player can only
		// confirm the move.
		switch( SingletonDeletableMonoBehaviour<MainMenuManager>.Instance.tutorilMode ) {
			case MainMenuManager.TutorialMode.ToHimalayaLoby:
			case MainMenuManager.TutorialMode.ToMMO:
				enable_cancel = false;

				// 味方席についての説明が表示されている最中に、移動ポイントが押されたら強制的に進める
				if(SingletonMonoBehaviour<UIExplanationManager>.Instance.IsOpen()) {
					SingletonMonoBehaviour<UIExplanationManager>.Instance.Trigger();
				}
				break;
		}

		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_ENTER1);

		ushort field_set_id = Singleton<FieldDataManager>.Instance.GetFieldSetIdFromSpawnPoint(spawn_id);
		FieldModelId fi_id = Singleton<FieldDataManager>.Instance.GetFieldModelId(field_set_id);
		string	dlg_body = Singleton<TextDataManager>.Instance.GetFieldNameText(fi_id);
		string area_name = Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.AreaText_DoGoToField);
		// The field name is formatted into the go-to-field template. For a battle field, area_name
		// is reused to hold the level template, and the reasonable level is appended.
		dlg_body = string.Format(area_name, dlg_body);
		if(Singleton<FieldDataManager>.Instance.GetIsFieldStateBattle(field_set_id)) {
			area_name = Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.ReasonableLV);
			dlg_body += string.Format(area_name, Singleton<FieldDataManager>.Instance.GetFieldReasonableLv(field_set_id));
		}
		
		ParamMessageBox pmb = new ParamMessageBox();
		// No is added first and Yes second, and enable_cancel affects only No.
		pmb.AddButtonParamater( Singleton<TextDataManager>.Instance.GetChoiceText( ChoiceTextID.No  ), enable_cancel, select_cancel, true );
		pmb.AddButtonParamater( Singleton<TextDataManager>.Instance.GetChoiceText( ChoiceTextID.Yes ), true, change_scene, false );
		pmb.SetParameters( MessageBoxType.Selections2, dlg_body, true, ParamMessageBox.AlphaStrength.CLEAR, UnityEngine.TextAnchor.MiddleCenter );
		SingletonMonoBehaviour<MessageBoxManager>.Instance.CreateMessageBox( pmb );
	}

	/// <summary>
	/// true registers on_button_point again; false calls SetNonResponse, so presses do nothing
	/// until the button is re-enabled.
	/// </summary>
	public void SetEnableButton( bool _is_active ) {
		if( _is_active ) {
			button.SetResponse( on_button_point );
		} else {
			button.SetNonResponse();
		}
	}
}
