/*
 * Fills in and slides a character-info panel on the select screen. The constructor finds the
 * status text fields, the stamina gauge and the equipment slots under a root UI path. Show copies
 * the current CharaParam from CharaParamManager into them, and Init, Update, Show and Hide pass
 * through to a SlideWindow that moves the panel. Status texts are stored by TextStatus index and
 * slots by EquipType index, so both enums must match the order of their path arrays. Only blade,
 * gun and shield slots are filled; the predator-units slot is hidden.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;
using Garnorex.Network;
using Garnorex.Photon;
using UnityEngine.UI;
using Geo.Common;

public class CharaSelectDataWindow
{
	//================================================================================
	// Public
	//================================================================================

	public enum TextStatus
	{
		NAME		= 0,
		LV			= 1,
		SEX			= 2,
		FC			= 3,
		STAMINA		= 4,
		STAMINA_MAX	= 5,
		MAX			= 6,
	}

	public enum EquipType
	{
		Blades			= 0,
		Guns			= 1,
		Shields			= 2,
		PredatorUnits	= 3,
		Max				= 4,
	}

	//================================================================================
	// Private
	//================================================================================

	// path
	const    string    str_path_window = "/CharaDataWindow";
	const    string    str_path_status = "/StatusWindow";
	const    string    str_path_equip  = "/EquipWindow";

	/// <summary>
	/// Paths in TextStatus order: entry i feeds a_text_status[i], so the array needs six entries
	/// for MAX = 6.
	/// </summary>
	string[]  a_str_path_text_status = new string[] {
		"/NameBase/name_text",
		"/NameBase/lv_num",
		"/text_sex",
		"/FC/text_num",
		"/Stamina/Text/text_num",
		"/Stamina/Text/text_max",
	};

	/// <summary>
	/// Pieces appended after the window and status paths to reach the stamina label, the level
	/// label and the gauge image.
	/// </summary>
	const    string    str_path_name_base     = "/NameBase";
	const    string    str_path_fc            = "/FC";
	const    string    str_path_stamina       = "/Stamina";
	const    string    str_path_stamina_image = "/Gauge/image";

	const    string    str_path_text          = "/text";
	const    string    str_path_text_name     = "/text_name";
	const    string    str_path_level_text    = "/lv_text";

	/// <summary>
	/// Paths in EquipType order, four entries for Max = 4.
	/// </summary>
	string[]  a_str_path_equip_info  = new string[] {
		"/Blades",
		"/Guns",
		"/Shields",
		"/PredatorUnits",
	};

	// poss
	const    float     hide_x                 = 960.0f;

	// window
	UnityEngine.RectTransform   rect_stamina;
	/// <summary>
	/// Gauge width read at construction and used as the 100% width. set_status_data scales from
	/// this value, not from the gauge's current width.
	/// </summary>
	float                       max_stamina_width;

	SlideWindow slide_window;

	// text
	Text[]        a_text_status  = new Text[(int)TextStatus.MAX];

	// color
	Color[]       a_color_sex    = new Color[] {
		new Color( 140.0f / 255.0f, 210.0f / 255.0f, 255.0f / 255.0f, 255.0f / 255.0f ),	// man
		new Color( 255.0f / 255.0f, 140.0f / 255.0f, 140.0f / 255.0f, 255.0f / 255.0f ),	// woman
	};

	// equip
	class EquipInfo
	{
		//================================================================================
		// Const
		//================================================================================

		const string PATH_IMAGE = "Icon/image";
		/// <summary>
		/// Both paths are relative to the slot root and resolved with Transform.Find.
		/// </summary>
		const string PATH_TEXT  = "text";

		//================================================================================
		// インスタンス変数
		//================================================================================

		private GameObject root_object;
		private Image      image;
		private Text       text;

		//================================================================================
		// プロパティ
		//================================================================================

		public bool Visible
		{
			// Shows or hides the whole slot by activating or deactivating its root object.
			set { root_object.SetActive( value ); }
		}

		//================================================================================
		// メソッド
		//================================================================================

		// コンストラクタ
		public EquipInfo( GameObject _root_object )
		{
			// A missing root or child ends construction early, leaving the remaining fields null.
			if ( null == _root_object )
			{
				return;
			}

			root_object = _root_object;

			// image

			GameObject _image = find_gameobject( PATH_IMAGE );

			if ( null == _image )
			{
				return;
			}

			image = _image.GetComponent<Image>();

			// text

			GameObject _text = find_gameobject( PATH_TEXT );

			if ( null == _text )
			{
				return;
			}

			text = _text.GetComponent<Text>();
		}

		// 子オブジェクトからGameObjectを取得する
		public GameObject find_gameobject( string _path_from_root )
		{
			// Transform.Find takes a slash-separated path relative to the root and returns null
			// when nothing matches, which is passed on as a null GameObject.
			Transform transform = root_object.transform.Find( _path_from_root );

			if ( null == transform )
			{
				return null;
			}

			return transform.gameObject;
		}

		// 画像を更新する
		public void SetImage( Sprite _sprite, Color _color )
		{
			image.sprite = _sprite;
			image.color  = _color;
		}

		// テキストを更新する
		public void SetText( string _text )
		{
			text.text = _text;
		}
	}

	/// <summary>
	/// One slot per EquipType, indexed by the enum value.
	/// </summary>
	EquipInfo[ ] array_equip_info = new EquipInfo[ (int)EquipType.Max ];

	/// <summary>
	/// Anchored position the equip window is moved to once the predator-units slot is hidden.
	/// </summary>
	readonly Vector3 predator_units_hide_equip_window_pos = new Vector3( 0, -170, 0 );

	//================================================================================
	// メソッド
	//================================================================================

	// コンストラクタ
	public CharaSelectDataWindow( string _root_path )
	{
		string root_path = _root_path;

		GameObject game_object = null;

		// ステータスウィンドウ

		for ( int i = 0; i < (int)TextStatus.MAX; i++ )
		{
			// Each status path must resolve to an object with a Text component, since the result
			// is used without a null check.
			GameObject status_window_component = UIManager.FindChildObject( root_path + str_path_window + str_path_status + a_str_path_text_status[ i ] );
			a_text_status[ i ] = status_window_component.GetComponent<Text>();
		}

		{
			// The stamina and level labels take their captions from the menu text table and are
			// skipped if the object is not found.
			var path  = root_path + str_path_window + str_path_status + str_path_stamina + str_path_text_name;
			game_object = UIManager.FindChildObject( path );
			if ( null != game_object )
			{
				var text  = game_object.GetComponent<Text>();
				text.text = Singleton<TextDataManager>.Instance.GetMenuTextData( WordsAndText.MenuTextID.MissionPoint );
			}
		}

		{
			var path  = root_path + str_path_window + str_path_status + str_path_name_base + str_path_level_text;
			game_object = UIManager.FindChildObject( path );
			if ( null != game_object )
			{
				var text  = game_object.GetComponent<Text>();
				text.text = Singleton<TextDataManager>.Instance.GetMenuTextData( WordsAndText.MenuTextID.StatusLV );
			}
		}

		// スタミナゲージ
		{
			// game_object is reused, so the RectTransform taken below comes from this gauge-image
			// lookup, which must resolve.
			string path_stamina_image = root_path + str_path_window + str_path_status + str_path_stamina + str_path_stamina_image;
			game_object = UIManager.FindChildObject( path_stamina_image );
		}

		rect_stamina      = game_object.GetComponent<RectTransform>();
		max_stamina_width = rect_stamina.sizeDelta.x;

		// 装備ウィンドウ

		for ( int i = 0; i < (int)EquipType.Max; i++ )
		{
			// Slot i is built from path i; EquipInfo accepts a null object here.
			string path = root_path + str_path_window + str_path_equip + a_str_path_equip_info[ i ];
			game_object = UIManager.FindChildObject( path );

			array_equip_info[ i ] = new EquipInfo( game_object );
		}

		// 擬態使義武を非表示に設定する
		array_equip_info[ 3 ].Visible = false;

		// Index 3 is PredatorUnits. With that slot hidden, the equip window is moved to
		// predator_units_hide_equip_window_pos.
		GameObject equip_window = UIManager.FindChildObject( root_path + str_path_window + str_path_equip );
		RectTransform equip_window_rect_transform = equip_window.GetComponent<RectTransform>();
		equip_window_rect_transform.anchoredPosition = predator_units_hide_equip_window_pos;

		// スライドウィンドウ
		slide_window = new SlideWindow( _root_path + str_path_window );

		// 非表示座標を修正する
		Vector2 hide_pos = slide_window.hidePos;
		// Keeps the SlideWindow's hidden y and replaces only x with 960.
		hide_pos.x       = hide_x;
		slide_window.SetHidePos( hide_pos );
	}

	// 初期化
	public void Init()
	{
		slide_window.Init();
	}

	// 更新
	public void Update()
	{
		slide_window.Update();
	}

	// 表示
	public void Show()
	{
		//【NOTE】表示前にデータが揃っている必要があるぽ

		// プレイヤー情報
		CharaParam param = SingletonDeletableMonoBehaviour<CharaParamManager>.Instance.charaParam;

		// With no current CharaParam the panel neither refreshes nor slides in, so the data must
		// be in CharaParamManager before Show is called.
		if ( null == param )
		{
			return;
		}

		// ステータスデータ
		set_status_data( param );

		// 装備データ
		set_equip_date( param );

		// The texts are filled before the slide starts, so the panel slides in showing the new
		// values.
		slide_window.Show();
	}

	// 非表示
	public void Hide()
	{
		slide_window.Hide();
	}

	// ステータスデータを設定する
	void set_status_data( CharaParam _param )
	{
		// Name
		a_text_status[ (int)TextStatus.NAME ].text = _param.Name;

		// LV
		a_text_status[ (int)TextStatus.LV ].text = _param.GetStatus( CharaParam.Status.LV ).ToString();

		// SEX
		switch ( _param.sexType )
		{
			// Only Man and Woman set a caption; any other value keeps the previous text.
			case Geo.Common.Player.LooksParameters.SexTypeCode.Man:
				a_text_status[ (int)TextStatus.SEX ].text = Singleton<TextDataManager>.Instance.GetMenuTextData(
				        WordsAndText.MenuTextID.CharaCreate_Man );
				break;

			case Geo.Common.Player.LooksParameters.SexTypeCode.Woman:
				a_text_status[ (int)TextStatus.SEX ].text = Singleton<TextDataManager>.Instance.GetMenuTextData(
				        WordsAndText.MenuTextID.CharaCreate_Woman );
				break;
		}

		// The colour is picked from a two-entry table by the numeric value of sexType; the first
		// entry is commented man and the second woman.
		a_text_status[ (int)TextStatus.SEX ].color = a_color_sex[ (int)_param.sexType ];

		// FC
		a_text_status[ (int)TextStatus.FC ].text = string.Format( "{0:#,0}", _param.GetStatus( CharaParam.Status.FC ) );

		// MP(ミッションポイント)
		a_text_status[ (int)TextStatus.STAMINA ].text     = _param.GetStatus( CharaParam.Status.CURRENT_MISSION_POINT ).ToString();
		// Current and max mission points are shown as plain integers. FC above uses group
		// separators, so 1234567 is shown as 1,234,567 under a comma-grouping culture.
		a_text_status[ (int)TextStatus.STAMINA_MAX ].text = _param.GetStatus( CharaParam.Status.MAX_MISSION_POINT ).ToString();

		// スタミナゲージ

		Vector2 stamina = rect_stamina.sizeDelta;
		float   stamina_rate;

		// Gauge width is current divided by max mission points, clamped to 0..1, times the stored
		// full width. With a 200-unit width, 30 of 60 gives 0.5 and 100 units, while 90 of 60
		// clamps to 1 and gives 200 units.
		stamina_rate    = ( float )_param.GetStatus( CharaParam.Status.CURRENT_MISSION_POINT ) /
		                  ( float )_param.GetStatus( CharaParam.Status.MAX_MISSION_POINT );
		stamina_rate    = Mathf.Clamp( stamina_rate, 0.0f, 1.0f );
		stamina.x       = stamina_rate * max_stamina_width;

		rect_stamina.sizeDelta = stamina;
	}

	// 装備データを設定する
	void set_equip_date( CharaParam _param )
	{
		// PredatorUnits is not filled here, matching its hidden slot.
		set_equip_info( EquipType.Blades, _param.GetEquipMasterID( Geo.Common.GameParameter.EquipPartsType.Blades ) );
		set_equip_info( EquipType.Guns, _param.GetEquipMasterID( Geo.Common.GameParameter.EquipPartsType.Guns ) );
		set_equip_info( EquipType.Shields, _param.GetEquipMasterID( Geo.Common.GameParameter.EquipPartsType.Shields ) );
	}

	// 指定した装備情報を一式設定する
	void set_equip_info( EquipType _equip_type, int _master_id )
	{
		EquipInfo equip_info = null;
		WordsAndTextCategory words_and_text_category;

		// Each equip type maps to the text category used for the item name. Any other value, such
		// as Max, returns without changing anything.
		switch ( _equip_type )
		{

			case EquipType.Blades:
				words_and_text_category = WordsAndTextCategory.Blades;
				break;

			case EquipType.Guns:
				words_and_text_category = WordsAndTextCategory.Guns;
				break;

			case EquipType.Shields:
				words_and_text_category = WordsAndTextCategory.Shields;
				break;

			case EquipType.PredatorUnits:
				words_and_text_category = WordsAndTextCategory.PredatorUnits;
				break;

			default:
				return;
		}

		equip_info = array_equip_info[ (int)_equip_type ];

		if ( null == equip_info )
		{
			return ;
		}

		// The master id is looked up in the item master table. When nothing is found, the slot is
		// cleared to no icon, a white tint and empty text.
		ItemMasterData equip = Singleton<ItemMasterDataManager>.Instance.Find( _master_id );

		if ( null == equip )
		{
			//【メモ】指定した装備情報が存在しない場合はアイテムなしにしておく。
			equip_info.SetImage( null, Color.white );
			equip_info.SetText( String.Empty );
		}
		else
		{
			// The icon is chosen by the item's arms form category and tinted by its rarity cast to
			// ItemRank. The name is looked up by the category chosen above and the item's NameID.
			Sprite sprite  = SingletonMonoBehaviour<UIManager>.Instance.BtlSpriteManager.IconArms( equip.ArmsFormCategory );
			Color  color   = ItemRankColor.GetColor( ( ItemRank )equip.Rarity );

			equip_info.SetImage( sprite, color );
			equip_info.SetText( Singleton<TextDataManager>.Instance.GetCategorizeTextData(
				words_and_text_category,
				equip.NameID
			) );
		}
	}
}
