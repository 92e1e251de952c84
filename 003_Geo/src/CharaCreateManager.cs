/*
 * CharaCreateManager is the scene singleton for character creation. Start sets the title, creates
 * the window manager and builds the CharaCreateEvent. Init, which must come after Start because it
 * uses chara_event, reloads the character parameters, resets the UI, player control and model,
 * sends a start log and takes window focus. Update forwards to chara_event only while the current
 * scene is CREATE. The class also loads sample voices once per personality type and cycles through
 * their situation IDs, and it maps 1-based voice numbers to types. It applies appearance choices
 * from master data to the mannequin, and DestroyAll unloads the voices and unhooks the event
 * handler.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

using Geo.Common;
using Geo.Common.Player;
using Geo.Common.Packet;
using Geo.Client.Comm;

using System.Collections.Generic;
using System;

/**
 * @brief キャラクター生成シーンを管理するクラス.
 **/
public class CharaCreateManager : SingletonDeletableMonoBehaviour<CharaCreateManager>, IWindow
{
	/** インスタンスプレハブオブジェクト名 */
	private const string str_prefab_name = "CharaCreate";

	/** キャラクター生成シーンの管理オブジェクトへのパス */
	public const string strPathCharaCreateRoot = "CharaCreate";

	/** タイトルに表示するテキストオブジェクトのパス */
	private const string str_path_title_text = "CharaCreate/WindowName/name_text";

	/** キャラクター表示用のカメラパス */
	private const string str_path_chara_camera = "CharaSelectCamera";

	private const string str_path_canvas_bg = "/Canvas/background";

	/// <summary>
	/// This bounds the cycling index in get_sample_voice_situation_in_order and matches the five
	/// entries of a_sample_voice_id.
	/// </summary>
	private const int num_of_sample_voice = 5;

//======================================================================

	// 性別情報に加算される値
	private const short sex_attribute_digit = 10000;

//======================================================================
// 参照用

	/** キャラクター生成シーンの管理オブジェクト */
	private GameObject gobj_root = null;

//======================================================================

	/** キャラクターパラメータの参照 */
	public CharaParam charaParam
	{
		get; private set;
	}

	/** キャライベント処理用クラス */
	private CharaCreateEvent chara_event = null;

	/// <summary>
	/// Every loaded voice type loads all of these IDs, and playback moves through them in this
	/// order.
	/// </summary>
	private readonly int [] a_sample_voice_id = {
		4, 5, 6, 37, 44,
	};
	private int current_sample_voice_index = 0;

	/// <summary>
	/// This records every type whose load has started, so each type is loaded only once and
	/// DestroyAll knows which voices to unload.
	/// </summary>
	private List<GameParameter.PersonalityType> list_load_end_voice_type = new List<GameParameter.PersonalityType>();

	/** 男性ボイスの数 */
	public int numOfMaleVoice{ get{ return list_male_voice_type.Count; } }

	/** 女性ボイスの数 */
	public int numOfFemaleVoice{ get{ return list_female_voice_type.Count; } }
	/// <summary>
	/// CalcVoiceType indexes these lists with a 1-based voice number after choosing a list by the
	/// current sex.
	/// </summary>
	private System.Collections.Generic.List<GameParameter.PersonalityType> list_male_voice_type = new List<GameParameter.PersonalityType>();
	private System.Collections.Generic.List<GameParameter.PersonalityType> list_female_voice_type = new List<GameParameter.PersonalityType>();

	private bool is_once_log_a = false;
	private bool is_once_log_b = false;

	/**
	 * @brief 開始時処理
	 **/
	void Start()
	{
		// タイトルに表示する名前を設定
		GameObject gobj_title = UIManager.FindChildObject(str_path_title_text);
		if( gobj_title != null )
		{
			Text components = gobj_title.GetComponent<Text>();
			components.text = Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.CharacterCreateTitle);
		}

		// UI全体のスケールを変更
		SingletonMonoBehaviour<UIManager>.Instance.UpdateRootUIScale();


		// The character parameters come from CharaParamManager; Init reads them again later.
		charaParam = SingletonDeletableMonoBehaviour<CharaParamManager>.Instance.charaParam;

		// ウィンドウマネージャークラスの生成
		SingletonDeletableMonoBehaviour<CharaCreateWindowManager>.CreateInstance();
		
		// ボタン押下用のクラス
		chara_event = new CharaCreateEvent();
	}
	
	/** 
	 * @brief 初期化
	 **/
	public void Init()
	{
		// Reading the parameters again on each Init picks up whatever CharaParamManager holds at
		// that moment.
		charaParam = SingletonDeletableMonoBehaviour<CharaParamManager>.Instance.charaParam;

		SingletonDeletableMonoBehaviour<CharaCreateWindowManager>.Instance.Init();

		// ボタン押下クラスの初期化
		chara_event.Init();
		SingletonDeletableMonoBehaviour<CharaCreatePlayerCtrl>.Instance.Init();

		// The displayed model is switched to the parameters' player ID and sex before the creation
		// model is set up.
		SingletonDeletableMonoBehaviour<CharaModelChangeManager>.Instance.ModelChange(
			charaParam.playerId, charaParam.sexType );
		// 生成用の選択キャラクターモデル変更
		SingletonDeletableMonoBehaviour<CharaSelectCommManager>.Instance.InitCharaCreate();


		// A creation-start log request is sent on every Init, not just the first.
		Singleton<CommunicationBehaviour>.Instance.Send(
			new SendLogReq( SendLogReq.LogType.KpiCharacterCreateStart ), 0 );

		// フォーカス状態に入る
		Singleton<WindowFocusManager>.Instance.OpenWindow( this );;
	}

	/// <summary>
	/// After a sex change the event UI is reset and the sample voice cycle starts again at its
	/// first ID.
	/// </summary>
	public void InitByChangeSexType()
	{
		chara_event.Init();

		InitByChangeVoiceType();
	}
	
	/** 
	 * @brief 終了時の後処理
	 **/
	public void OnFinalize()
	{
		// フォーカス状態から抜ける
		Singleton<WindowFocusManager>.Instance.CloseWindow( this );
	}

	

	/**
	 * @brief 通常更新処理
	 **/
	void Update()
	{
		// Outside the CREATE scene, nothing updates, including the keyboard and the message box.
		if( SingletonDeletableMonoBehaviour<CharaSelectSceneManager>.Instance.IsCurrentScene(CharaSelectSceneManager.Scene.CREATE) == false )
		{
			return;
		}

		if( !is_once_log_a )
		{
			is_once_log_a = true;
		}

		// UIの制御用clsの更新
		if( chara_event != null )
		{
			// ポップアップの更新
			chara_event.Update();

			if( !is_once_log_b )
			{
				is_once_log_b = true;
			}
		}
	}

	/** 
	 * @brief このクラスで生成して加えたものを破棄する
	 **/
	public void DestroyAll()
	{
		// 再生したボイスをアンロードする
		foreach( var voice_type in list_load_end_voice_type )
		{
			// Unloading mirrors load_and_play_voice: every situation ID for every recorded type.
			foreach( var voice_id in a_sample_voice_id )
			{
				SoundManager.Instance.UnloadVoice((int)voice_type, voice_id); 
			}
		}
		// Clearing the list means a later PlaySampleVoice loads that type again.
		list_load_end_voice_type.Clear();

		// ウィンドウ管理クラスを破棄する
		SingletonDeletableMonoBehaviour<CharaCreateWindowManager>.DeleteInstance();

		// 参照切り
		if( chara_event != null )
		{
			// CharaCreateEvent.Destroy unregisters its button handler from UIManager.
			chara_event.Destroy();
		}

		// オブジェクトの破棄
		GameObject.Destroy(gobj_root);
	}

	/** 
	 * @brief レスポンスでキャラクターの生成が成功したときの処理
	 * @param[in] _player_name キャラクターの名前
	 * @param[in] _player_id   プレイヤーID
	 **/
	public void CreatePlayerSuccess( string _player_name, int _player_id )
	{
		// プレイヤー名の保存
		SingletonDeletableMonoBehaviour<CharaParamManager>.Instance.charaParam.SetName(_player_name);
		// The player ID returned by the server is stored. It is then used to pick the matching
		// select slot and to reserve that slot in the select manager.
		SingletonDeletableMonoBehaviour<CharaParamManager>.Instance.charaParam.SetPlayerID(_player_id);
		SingletonDeletableMonoBehaviour<CharaParamManager>.Instance.SetSelectSlotIndex(
			SingletonDeletableMonoBehaviour<CharaParamManager>.Instance.GetSelectSlotFromPlayerID(_player_id) );
		SingletonDeletableMonoBehaviour<CharaSelectManager>.Instance.ReservSelecSlotFromtPlayerID( _player_id );

		// チュートリアル未終了かどうか
		if( !Singleton<PlayerPrefsManager>.Instance.IsFinishedTutorial() )
		{
			// 名前を決めた時点で選択していたものをキャラクター契約させる
			if( SingletonDeletableMonoBehaviour<CharaSelectSceneManager>.Instance.IsCurrentScene(
					CharaSelectSceneManager.Scene.CREATE ) == true )				
			{
				// プレイヤー情報を契約するようにサーバーに送る
				SingletonDeletableMonoBehaviour<CharaSelectSceneManager>.Instance.RetainPlayerReq();
			}
		}
		// キャラクター選択シーンに移行
		else
		{
			// 最新のキャラクター情報を取り直す
			SingletonDeletableMonoBehaviour<CharaSelectCommManager>.Instance.SetDirtyRetainPlayerAll();
			// With the tutorial finished, all retained players are marked dirty so their data is
			// fetched again, and the scene returns to SELECT. Otherwise, the retain request is
			// sent only if the scene is still CREATE.
			SingletonDeletableMonoBehaviour<CharaSelectSceneManager>.Instance.SceneChange(
				CharaSelectSceneManager.Scene.SELECT );
		}
	}



	/** 
	 * @brief メッセージボックスを表示
	 * @param[in] _message_type 表示するメッセージ
	 **/
	public void ShowMessageBox(CharaCreateMessageBox.MessageMenu _message_type )
	{
		// The message box is shown through chara_event, which also sets its state back to
		// UPDATE_SELECT.
		chara_event.ShowMsgBox(_message_type);
	}





	/** 
	 * @brief 指定したサンプルボイスを再生する
	 **/
	public void PlaySampleVoice( GameParameter.PersonalityType _voice_type )
	{
		// まだロードしていないかどうか
		if( !list_load_end_voice_type.Contains( _voice_type ) )
		{
			// The first request starts the coroutine by name and records the type at once. A
			// second request made while loading is still running therefore takes the direct
			// PlayVoice path.
			StartCoroutine( "load_and_play_voice", _voice_type );
			list_load_end_voice_type.Add( _voice_type );
		}
		else
		{
			// Every playback moves the cycle on, so repeated presses play the five situation IDs
			// in turn.
			SoundManager.Instance.PlayVoice( (int)_voice_type, get_sample_voice_situation_in_order() );
		}

	}

	/// <summary>
	/// All situation IDs are requested, then every ID is checked once per frame until all report
	/// loaded, and only then is the next ID in the cycle played.
	/// </summary>
	private System.Collections.IEnumerator load_and_play_voice( GameParameter.PersonalityType _voice_type )
	{
		foreach( var voice_id in a_sample_voice_id )
		{
			SoundManager.Instance.LoadVoice( (int)_voice_type, voice_id ); 
		}

		while(true)
		{
			bool is_load_end = true;
			foreach( var voice_id in a_sample_voice_id )
			{
				if( !SoundManager.Instance.IsEndLoadVoice( (int)_voice_type, voice_id ) )
				{
					is_load_end = false;
				}
			}

			if( is_load_end )
			{
				break;
			}

			yield return null;
		}

		SoundManager.Instance.PlayVoice( (int)_voice_type, get_sample_voice_situation_in_order() );
	}

	/// <summary> 順番にサンプルボイスの場面ID取得 </summary>
	private int get_sample_voice_situation_in_order()
	{
		// The returned ID is taken before the index advances. Starting at index 0, calls return 4,
		// 5, 6, 37 and 44, after which the index wraps to 0.
		int situation_id = a_sample_voice_id[current_sample_voice_index];
		
		// 次のインデックスを設定
		current_sample_voice_index++;
		if( current_sample_voice_index >= num_of_sample_voice )
		{
			current_sample_voice_index = 0;
		}

		return situation_id;
	}

	/// <summary> 性別が違いボイスタイプ情報を更新した際の処理 </summary>
	public void InitByChangeVoiceType()
	{
		current_sample_voice_index = 0;
	}

	/// <summary> 
	/// ボイスタイプを計算して取得する、※サーバー側は性別別で番号振られている部分を、クライアントは男女混合 プレイヤー名問い合わせで使用 
	/// </summary>
	public GameParameter.PersonalityType CalcVoiceType(int _voice_no)
	{
		// None is the result whenever the number is outside the chosen list.
		GameParameter.PersonalityType ret_value = GameParameter.PersonalityType.None; // 取得失敗時はデフォルトを返す
		
		LooksParameters.SexTypeCode current_sex_type = chara_event.currentSexType;
		// Voice numbers are 1-based. For example, 1 maps to index 0, while 0 maps to -1 and
		// returns None, as does any number above the list count.
		int array_access = _voice_no - 1;

		// The list is chosen by chara_event.currentSexType, which is MALE if no sex popup exists.
		List<GameParameter.PersonalityType> a_voice_type = ( current_sex_type == LooksParameters.SexTypeCode.MALE )
															? list_male_voice_type
															: list_female_voice_type;

		if( a_voice_type.Count <= array_access
		    || array_access < 0 )
		{	return ret_value;	}

		ret_value = a_voice_type[array_access];

		return ret_value;
	}


	
	/** 
	 * @brief パーツの変更
	 * @param[in] _type パーツの種類
	 * @param[in] _window_select_number 選択した番号値(配列番号ではない)
	 **/
	public void OnChangeParts( LooksParameterType _type, int _window_select_number )
	{
		// 体系見た目以外は大丈夫
		if( _type == LooksParameterType.Invalid )
		{	return;	}

		// With no parameters loaded, or an Invalid type above, nothing is changed.
		if( charaParam == null )
		{	return;	}
		
		//■ マスターデータより情報を取得する

		CharaCreateMaster master = MasterDataManager.charaCreateDataManager.GetMaster(_type, _window_select_number, charaParam.sexType);

		if( master == null )
		{	return;	}

		int target_index = master.TargetId;	// ターゲット情報


		// The new ID is stored before the comparison, so charaParam always holds the choice. The
		// mannequin is only updated when the ID actually differs.
		byte old_id = charaParam.GetAvatarLooksId(_type);

		// Nowに登録
		charaParam.SetAvatarLooksId(_type, target_index);
		
		// 前回のものと同じなら、変更しない
		if( old_id == target_index )
		{	return;	}

		switch( _type )
		{
		// Colors are read through GetPartsColor after the new ID is stored, so the mannequin gets
		// the color for the new choice.
		case LooksParameterType.SkinColor:
			SingletonMonoBehaviour<GameManager>.Instance.mannequin.ChangeAvatarColor( 
				PlayerColorCategory.SKIN_COLOR, 
				GetPartsColor(PlayerColorCategory.SKIN_COLOR) );
			break;
		case LooksParameterType.EyeColor:
			SingletonMonoBehaviour<GameManager>.Instance.mannequin.ChangeAvatarColor( 
				PlayerColorCategory.EYE_COLOR, 
				GetPartsColor(PlayerColorCategory.EYE_COLOR) );
			break;
		case LooksParameterType.HairColor:
			SingletonMonoBehaviour<GameManager>.Instance.mannequin.ChangeAvatarColor( 
				PlayerColorCategory.HAIR_COLOR, 
				GetPartsColor(PlayerColorCategory.HAIR_COLOR) );
			break;
		// Hair style and face swap model parts using the target ID cast to byte. Types not listed
		// here only update charaParam.
		case LooksParameterType.HairStyle:
			SingletonMonoBehaviour<GameManager>.Instance.mannequin.ChangeAvatarLooks(
			LooksAvatarType.Hair, (byte)target_index );

			break;
		case LooksParameterType.Face:
			SingletonMonoBehaviour<GameManager>.Instance.mannequin.ChangeAvatarLooks(
			LooksAvatarType.Face, (byte)target_index );
			break;
		}
	}


	/** 
	 * @brief 指定色の色を取得する
	 **/
	public Color GetPartsColor( PlayerColorCategory _color_category )
	{
		// A missing parameter object or an INVALID category gives white.
		if( charaParam == null || _color_category == PlayerColorCategory.INVALID )
		{	return Color.white;	}
		
		return charaParam.GetColor( _color_category );
	}

	#region IWindow
	/// <summary>
	/// ウィンドウの優先度を取得する
	/// </summary>
	public WindowPriority Priority {
		get {
			return WindowPriority.CharacterCreate;
		}
	}

	/// <summary>
	/// 操作可能かどうかを取得する
	/// </summary>
	public bool IsEnableControll {
		get {
			// Control is allowed only while the event class is in UPDATE_SELECT.
			return chara_event.isUpdateSelect;
		}
	}

	/// <summary>
	/// キャンセル操作
	/// </summary>
	public void OnEscape() {
		// Escape opens the same CANCEL message box as the Cancel button, but without its sound or
		// its open-message-box check.
		ShowMessageBox( CharaCreateMessageBox.MessageMenu.CANCEL);
	}
	#endregion
}
