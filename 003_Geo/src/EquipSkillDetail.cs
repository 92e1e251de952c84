/*
 * Shows a popup describing one equipped skill: its name, level out of its max level, its info
 * text, a colour taken from the skill data and a status icon. For a complex skill, up to four
 * sub-skill buttons are shown, and the skill area, info label and background are resized to the
 * number of buttons. Each sub-skill button reports show/hide events back here, which place and
 * fill a small info window for that button. Instances are created through the static
 * CreateObjectAndInstantiateReq path, which loads the prefab asynchronously, instantiates it and
 * hands the component to the caller's callback. After that, InitalizeCreated must run before Show.
 */
using UnityEngine;
using UnityEngine.UI;


public class EquipSkillDetail : MonoBehaviour
{


	private const int BG_HEIGHT_DEFAULT = 920;
	private const int BG_HEIGHT_SKILL = 86;
	private const int BG_HEIGHT_BUTTON = 94;
	private const int BG_HEIGHT_INFO_SPACE = 50;
	/// <summary>
	/// Height of the skill area with all four buttons shown: 94 * 4 + 86 = 462. With this height,
	/// change_window_size leaves the background at exactly BG_HEIGHT_DEFAULT.
	/// </summary>
	private const int BG_HEIGHT_BUTTON_MAX = 94 * 4 + 86;
	private const int MAX_BUTTON = 4;


	private const string PATH_PREFAB = "Prefab/EquipSkillDetail";


	//================================================================================
	// メンバ.
	//================================================================================
	[SerializeField]
	private PopUpWindow skill_window;
	[SerializeField]
	private RectTransform transform_bg;
	[SerializeField]
	private ButtonInfoWindow button_info_window;


	[SerializeField]
	private EquipSkillDetailButton[] array_button = new EquipSkillDetailButton[MAX_BUTTON];
	[SerializeField]
	private RectTransform transform_skill_root;
	[SerializeField]
	private EquipSkillStatusIcon status_icon;
	[SerializeField]
	private Text text_name;
	[SerializeField]
	private Text label_lv;
	[SerializeField]
	private Text text_lv;
	[SerializeField]
	private Text skill_label;


	[SerializeField]
	private RectTransform transform_info;
	[SerializeField]
	private Text text_infomation;
	[SerializeField]
	private CommonButton close_button;
	/// <summary>
	/// Set by Show only for complex skills and kept afterwards; the info window callback searches
	/// it to find which button row was touched.
	/// </summary>
	private IEquipSkillData[] array_skill_data;
	private System.Action callback_close_event;


	//================================================================================
	// 読み込み処理.
	//================================================================================
	private static bool is_loading = false;
	/// <summary>
	/// A single static slot, so only one creation request can be pending; is_loading makes later
	/// requests return without loading until the current load completes.
	/// </summary>
	private static CallbackCreatedObject callback_created;


	//================================================================================
	// 参照系.
	//================================================================================
	public bool isShow
	{
		get
		{
			return skill_window.isShow;
		}
	}


	//================================================================================
	// 生成時処理.
	//================================================================================
	void Awake()
	{
		for(int i = 0; i < MAX_BUTTON; ++i)
		{
			// Each button is wired to this popup's show and hide info-window handlers, with null
			// passed as the first callback.
			array_button[i].SetCallbackEvent(null, callback_show_button_info_window, callback_hide_button_info_window);
		}
	}


	/// <summary>
	/// Fills the fixed "Lv" and in-skill labels from the text tables, then hides everything
	/// immediately through Init.
	/// </summary>
	public void InitalizeCreated()
	{
		label_lv.text = Singleton<TextDataManager>.Instance.GetMenuTextData( WordsAndText.MenuTextID.StatusLV );
		skill_label.text = Singleton<TextDataManager>.Instance.GetMenuTextData( WordsAndText.MenuTextID.InSkill );

		Init();
	}


	public void Init()
	{
		// Hides without animation, so a newly created popup starts closed.
		skill_window.HideImmediately();
		button_info_window.Init();
	}


	/// <summary>
	/// Close handler: hides the popup, runs the optional close callback set by SetCallbackClose and
	/// plays the window sound.
	/// </summary>
	private void callback_close()
	{
		close_button.SetResponse( callback_close );
		skill_window.Hide();
		if (callback_close_event != null)
		{
			callback_close_event();
		}
		SoundManager.Instance.PlayOneShotSE(SoundManager.SE_SYS_WINDOW1);
	}



	/// <summary>
	/// A null skill returns before anything is shown. Otherwise the window is opened, the close
	/// button is wired and the texts are filled; the Lv text is built as level, slash symbol, max
	/// level, for example "3/10".
	/// </summary>
	public void Show(EquipSkill _skill)
	{
		if (_skill == null)
		{
			return;
		}

		skill_window.Show();
		SoundManager.Instance.PlayOneShotSE(SoundManager.SE_SYS_WINDOW1);

		close_button.SetResponse(callback_close);

		text_name.text = _skill.skillData.Name;
		text_lv.text = _skill.skillData.Lv + Singleton<TextDataManager>.Instance.GetSymbolText( WordsAndText.SymbolTextID.Slash ) + _skill.skillData.MaxLevel;
		text_infomation.text = _skill.skillData.Infomation;

		Color color = UIArmsSkillColor.GetTextColor( _skill.skillData );
		label_lv.color = color;
		text_lv.color = color;

		// The status icon shows the direction and strength of the skill's level, as worked out by
		// EquipSkillStatusIcon.Change.
		status_icon.Change( _skill.skillData );

		// 複合スキルでない場合は非表示にする.
		if( !_skill.isComplex )
		{
			foreach( var button in array_button )
			{
				button.Hide();
			}
			transform_skill_root.gameObject.SetActive( false );
			change_window_size( 0 );
			return;
		}

		transform_skill_root.gameObject.SetActive( true );

		// Button i shows sub-skill i, and buttons past the sub-skill count are hidden; for
		// example, two sub-skills show buttons 0 and 1 and hide buttons 2 and 3.
		array_skill_data = _skill.arrayComplexSkillData;
		for( int i = 0; i < array_button.Length; ++i )
		{
			if( i < array_skill_data.Length )
			{
				array_button[ i ].Show( array_skill_data[ i ] );
			}
			else
			{
				array_button[ i ].Hide();
			}
		}

		change_window_size( array_skill_data.Length );
	}


	/// <summary>
	/// Resizes the layout for the number of visible buttons. With 2 buttons, the skill area is 2 *
	/// 94 + 86 = 274, the spacing is 50, and the background is 920 - (462 - 274) - (50 - 50) = 732.
	/// With 0 buttons, the skill area and spacing are 0 and the background is 920 - 462 - 50 = 408.
	/// </summary>
	private void change_window_size(int _button_show_count)
	{
		// ボタンのラベルサイズ.
		Vector2 label_size = transform_skill_root.sizeDelta;
		label_size.y = _button_show_count * BG_HEIGHT_BUTTON + (_button_show_count > 0 ? BG_HEIGHT_SKILL : 0);
		transform_skill_root.sizeDelta = label_size;
		int space = (_button_show_count > 0 ? BG_HEIGHT_INFO_SPACE : 0);

		// infoラベルの位置.
		transform_info.position = transform_skill_root.position;
		Vector2 pos_info = transform_info.anchoredPosition;
		pos_info.y -= (label_size.y + space);
		transform_info.anchoredPosition = pos_info;

		// 背景の大きさ.
		Vector2 bg_size = transform_bg.sizeDelta;
		bg_size.y = BG_HEIGHT_DEFAULT - (BG_HEIGHT_BUTTON_MAX - label_size.y) - (BG_HEIGHT_INFO_SPACE - space);
		transform_bg.sizeDelta = bg_size;
	}


	private void callback_show_button_info_window(EquipSkill _skill, IEquipSkillData _skill_data)
	{
		if (_skill_data == null || array_skill_data == null)
		{
			return;
		}

		// If no Id matches, index ends at array_skill_data.Length, one row past the last button.
		int index = 0;
		for (; index < array_skill_data.Length; ++index)
		{
			if( array_skill_data[index].Id == _skill_data.Id)
			{
				break;
			}
		}

		Vector2 pos = Vector2.zero;
		// The window moves down one button height per row. For index 1, y = 86 - 94 = -8, and
		// SetPos raises that to 92.
		pos.y = BG_HEIGHT_SKILL - ( BG_HEIGHT_BUTTON * index );
		button_info_window.SetPos(pos);

		button_info_window.Show( _skill_data.Infomation );

		SoundManager.Instance.PlayOneShotSE( SoundManager.SE_SYS_SELECT1 );
	}


	private void callback_hide_button_info_window(EquipSkill _skill, IEquipSkillData _skill_data)
	{
		button_info_window.Hide();
	}


	public void SetCallbackClose(System.Action _callback_close_event)
	{
		callback_close_event = _callback_close_event;
	}


	/// <summary>
	/// Ignored while a load is already in flight. The _kickback_id is passed through unchanged to
	/// the creation callback, so callers can match the result to their request.
	/// </summary>
	public static void CreateObjectAndInstantiateReq(CallbackCreatedObject _callback_created, int _kickback_id)
	{
		if (is_loading)
		{
			return;
		}
		is_loading = true;

		ResourceManager.Instance.LoadResourceAsync<GameObject>(PATH_PREFAB, _kickback_id, load_object_callback);
		callback_created = _callback_created;
	}


	private static void load_object_callback(ResourceHolder _load_object, int _kickback_id)
	{
		is_loading = false;

		GameObject game_object = ResourceHolder.GetResource<GameObject>(_load_object);
		init_load_finish(game_object, _kickback_id);
	}


	/// <summary>
	/// A failed load still calls the callback, with a null component, so the caller is always
	/// answered.
	/// </summary>
	private static void init_load_finish(GameObject _load_object, int _kickback_id)
	{
		if (null == _load_object)
		{
			callback_created(null, _kickback_id);
			return;
		}

		GameObject game_object = (GameObject)Instantiate(_load_object);
		EquipSkillDetail item_detail = game_object.GetComponent<EquipSkillDetail>();

		callback_created(item_detail, _kickback_id);
	}
	public delegate void CallbackCreatedObject(EquipSkillDetail _item_detail, int _kickback_id);


	[System.Serializable]
	private class ButtonInfoWindow
	{
		/// <summary>
		/// Not serialized; Init finds the PopUpWindow on transform_info's object or adds one there,
		/// so Init must run before Show or Hide.
		/// </summary>
		private PopUpWindow info_window;
		[SerializeField]
		private RectTransform transform_info;
		[SerializeField]
		private Text text_infomation;


		public void Init()
		{
			if (null == info_window)
			{
				info_window = transform_info.gameObject.GetComponentWithAdd<PopUpWindow>();
			}
			info_window.HideImmediately();
		}


		public void SetPos(Vector2 _pos)
		{
			// Adds a fixed 100 upward to the row position worked out by the caller.
			_pos.y += 100f;
			transform_info.anchoredPosition = _pos;
		}


		public void Show(string _text)
		{
			text_infomation.text = _text;
			info_window.Show();

		}


		public void Hide()
		{
			info_window.Hide();
		}


	}
}
