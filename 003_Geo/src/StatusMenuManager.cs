/*
 * Runs a status popup with two panes: a parameter view and a stat-point allocation view, both
 * under one root object. Awake finds the root, the popup component and the title text, then
 * registers init_window with SubMenuManager. Start hides the popup and waits for TextDataManager
 * to be ready. Only then does it build both panes, select the parameter pane and set
 * is_enable_manager, which gates SetActive. Opening through SetActive shows the popup at once, or,
 * when PlayerStatusManager reports dirty data, requests a refresh, shows loading and polls until a
 * reply arrives. The Set* methods route incoming values to one or both panes.
 */
using UnityEngine;
using System.Collections;
using Garnorex.Network;
using UnityEngine.UI;

/// <summary>
/// ステータスメニューのマネージャークラス
/// </summary>
public class StatusMenuManager : SingletonMonoBehaviour<StatusMenuManager>, IWindow
{
	/// <summary>
	/// ウィンドウの状態
	/// </summary>
	public enum WindowState
	{
		/// <summary>未初期化</summary>
		NotInitialize,
		/// <summary>パラメータウィンドウを開いている</summary>
		Parameter,
		/// <summary>ステータスポイント割り振りウィンドウを開いている</summary>
		Upgrade,
	}

	/// <summary>
	/// ステータスウィンドウのルートオブジェクトパス
	/// </summary>
	private const string			path_status_root	= "SubMenu/StatusMenu";

	/// <summary>
	/// ウィンドウのタイトルテキストオブジェクトパス
	/// </summary>
	private const string			path_title_text		= "SMTitle/text";

	/// <summary>
	/// パラメータウィンドウオブジェクトパス
	/// </summary>
	private const string			path_window_param	= "Parameter";

	/// <summary>
	/// 成長ウィンドウオブジェクトパス
	/// </summary>
	private const string			path_window_upgrade	= "Upgrade";

	/// <summary>
	/// ウィンドウのルートオブジェクト
	/// </summary>
	private GameObject				root_obj			= null;

	/// <summary>
	/// ポップアップウィンドウコンポーネント参照先
	/// </summary>
	private PopUpWindow				pop_up				= null;

	/// <summary>
	/// ウィンドウのタイトルテキスト参照先
	/// </summary>
	private Text					title_text			= null;



	/// <summary>
	/// パラメータウィンドウインスタンス
	/// </summary>
	private StatusMenuParameterWindow	window_param	= null;

	/// <summary>
	/// 成長ウィンドウインスタンス
	/// </summary>
	private StatusMenuUpgradeWindow		window_upgrade	= null;

	/// <summary>
	/// 現在のウィンドウの状態
	/// </summary>
	private WindowState				window_state		= WindowState.NotInitialize;



	/// <summary>
	/// マネージャーが操作可能なフラグ
	/// </summary>
	private bool		is_enable_manager	= false;




	/// <summary>
	/// Gets a value indicating whether this instance is enable controll.
	/// </summary>
	/// <value><c>true</c> if this instance is enable controll; otherwise, <c>false</c>.</value>
	public bool IsEnableControll
	{
		// Becomes true only in open_window, once the popup is actually shown, and false on close.
		// During the refresh wait it stays false even though is_awake is already true.
		get;
		private set;
	}

	/// <summary>
	/// 動作優先度を取得する
	/// </summary>
	public WindowPriority Priority
	{
		// This fixed priority is what WindowFocusManager receives through this IWindow when the
		// menu opens and closes.
		get { return WindowPriority.StatusMenu; }
	}

	/// <summary>
	/// Escape入力時の挙動
	/// </summary>
	public void OnEscape()
	{
		// Closing goes through SetActive(false), so Escape gets the same hide, SubMenuManager
		// update and focus release as any other close. It does nothing before the panes are built,
		// because SetActive returns early until then.
		SingletonMonoBehaviour<StatusMenuManager>.Instance.SetActive(false);
	}

	/// <summary>
	/// Set as soon as SetActive(true) passes its guards, before any refresh finishes or the popup
	/// shows. It is cleared on close and by init_window.
	/// </summary>
	bool is_awake = false;
	public bool isAwake
	{
		get
		{ 
			return is_awake;
		}
	}

	/// <summary>
	/// 初期化処理
	/// </summary>
	private void Awake( )
	{
		SetParent( "SubMenuManager" );

		// ルートオブジェクトを取得
		root_obj	= UIManager.FindChildObject( path_status_root );
		// A missing root ends Awake here, so init_window is never registered with SubMenuManager.
		if ( null == root_obj )
		{
			// 初期化失敗
			return;
		}
		root_obj.transform.position = Vector3.zero;

		// ポップアップウィンドウコンポーネントを取得
		pop_up	= root_obj.GetComponentWithAdd<PopUpWindow>( );

		// テキストを取得
		Transform text_tsf	= root_obj.transform.FindChild( path_title_text );
		// A missing title also stops registration of init_window, although pop_up is already set.
		// ChangeWindow checks title_text for null before writing to it.
		if ( null == text_tsf )
		{
			// 初期化失敗
			return;
		}
		title_text	= text_tsf.GetComponent<Text>( );

		// SubMenuManager can now call init_window, which only hides the popup if it is currently
		// showing.
		SingletonMonoBehaviour<SubMenuManager>.Instance.RegisterInitialize( this.init_window );
	}

	/// <summary>
	/// 初期化実行時まで非表示
	/// </summary>
	private void Start( )
	{
		// 初期位置は下
		pop_up.HideImmediately( );

		// Pane creation is deferred to this coroutine because ChangeWindow reads menu text from
		// TextDataManager, which must be ready first.
		StartCoroutine( this.wait_text_load_end_coroutine( ) );
	}

	/// <summary>
	/// テキストのロード完了待ち
	/// </summary>
	/// <returns>コルーチン制御用</returns>
	private IEnumerator wait_text_load_end_coroutine( )
	{
		// Checks once per frame until the text data reports ready.
		while ( false == Singleton<TextDataManager>.Instance.isReady )
		{
			yield return null;
		}

		// パラメータウィンドウ実体生成
		Transform	_tsf	= root_obj.transform.FindChild( path_window_param );
		if ( null == _tsf )
		{
			// 失敗した場合に例外処理を行なうことはせず、正常な状態をクライアント側で担保することで全体処理を行なうために
			// 初期化処理をきっちり行なうことが重要
		}
		else
		{
			window_param	= new StatusMenuParameterWindow( _tsf.gameObject );
		}

		// 成長ウィンドウ実体生成
		_tsf	= root_obj.transform.FindChild( path_window_upgrade );
		if ( null == _tsf )
		{
			// 失敗した場合に例外処理を行なうことはせず、正常な状態をクライアント側で担保することで全体処理を行なうために
			// 初期化処理をきっちり行なうことが重要
		}
		else
		{
			window_upgrade	= new StatusMenuUpgradeWindow( _tsf.gameObject );
			// Only the upgrade pane receives an Initialize call after construction.
			window_upgrade.Initialize( );
		}
		
		// window_state starts as NotInitialize, so this first call never hits the same-state early
		// return. It always activates the parameter pane and sets the title.
		ChangeWindow( WindowState.Parameter );

		// Set last, so SetActive ignores every request until both panes exist and the first pane
		// has been selected.
		is_enable_manager	= true;
	}

	/// <summary>
	/// エスケープ等でウィンドウを閉じられたときにも初期化するための処理
	/// </summary>
	private void init_window( )
	{
		// Returns when Awake stopped before finding the popup.
		if ( null == pop_up )		return;

		// An already hidden popup leaves is_awake unchanged.
		if ( false == pop_up.isShow )		return;

		// ウィンドウを閉じる(初期位置に戻す)
		pop_up.HideImmediately( );
		// Unlike SetActive(false), this path does not reset IsEnableControll, notify
		// SubMenuManager or release focus with WindowFocusManager.
		is_awake = false;
	}

	/// <summary>
	/// 外部呼出用設定関数
	/// </summary>
	/// <param name="_is_active">このコンポーネントをActiveにするかどうか</param>
	public void SetActive( bool _is_active )
	{
		if ( false == is_enable_manager )
		{
			return;
		}
		
		// The comparison uses the root object's own active flag, not the popup's visibility. For
		// example, with the root active, SetActive(true) returns here without opening anything.
		if ( root_obj.activeSelf == _is_active )
		{
			return;
		}


		if ( _is_active )
		{
			is_awake = true;
			// Focus is taken before any status refresh completes, so the window holds focus while
			// loading is shown.
			Singleton<WindowFocusManager>.Instance.OpenWindow( this );

			// 常にパラメータウィンドウから開く
			ChangeWindow( WindowState.Parameter );

			// When status is dirty, opening is deferred: polling_status_update calls open_window
			// once the reply arrives. Otherwise the popup opens in the same call.
			if ( SingletonMonoBehaviour<PlayerStatusManager>.Instance.isDirty )
			{
				// ステータス情報が更新されている場合はステータス情報を再取得
				SingletonMonoBehaviour<PlayerStatusManager>.Instance.RequestRefleshStatus( );

				// ロード表示
				SingletonMonoBehaviour<UILoadingManager>.Instance.Show( );

				// ステータス情報作成完了待ち開始
				StartCoroutine( this.polling_status_update( ) );
			}
			else
			{
				open_window( );
			}
		}
		else
		{
			// Closing uses Hide, while Start and init_window use HideImmediately.
			pop_up.Hide( );

			// サブメニュー画面（中央画面）のポップアップをActiveにする
			SingletonMonoBehaviour<SubMenuManager>.Instance.SetUpPopWindow( false );

			is_awake = false;

			IsEnableControll = false;
			Singleton<WindowFocusManager>.Instance.CloseWindow( this );
		}
	}

	/// <summary>
	/// 表示するウィンドウを切り替える
	/// </summary>
	/// <param name="_state">切り替え先</param>
	public void ChangeWindow( WindowState _state )
	{
		// Re-selecting the current pane returns here, so the title text is not rewritten.
		if ( window_state == _state )		return;

		switch ( _state )
		{
		// NotInitialize touches neither pane but is still stored as the current state below.
		case WindowState.NotInitialize:
			break;

		case WindowState.Parameter:
			window_upgrade.SetActive( false );
			window_param.SetActive( true );
			if ( null != title_text )
			{
				title_text.text	= Singleton<TextDataManager>.Instance.GetMenuTextData( WordsAndText.MenuTextID.Status );
			}
			break;

		case WindowState.Upgrade:
			window_param.SetActive( false );
			window_upgrade.SetActive( true );
			if ( null != title_text )
			{
				title_text.text	= Singleton<TextDataManager>.Instance.GetMenuTextData( WordsAndText.MenuTextID.StatusUpgrade );
			}
			break;

		default:
			break;
		}

		// Recorded after the switch so the next call can detect a repeated request.
		window_state	= _state;
	}

	/// <summary>
	/// ステータス情報作成完了待ち
	/// </summary>
	/// <returns>コルーチン制御用</returns>
	private IEnumerator polling_status_update( )
	{
		// Waits once per frame; the only way out of the loop is isRequestReceive becoming true,
		// and the loading indicator stays up until then.
		while ( !SingletonMonoBehaviour<PlayerStatusManager>.Instance.isRequestReceive )
		{
			yield return null;
		}

		// ローディングは閉じる
		SingletonMonoBehaviour<UILoadingManager>.Instance.Hide( );

		open_window( );
	}

	/// <summary>
	/// ステータス画面を開く
	/// </summary>
	private void open_window( )
	{
		// Set before Show, so control is enabled as soon as the popup appears.
		IsEnableControll = true;

		// ウィンドウを開く
		pop_up.Show( );

		// サブメニュー画面（中央画面）のポップアップを非Activeにする
		SingletonMonoBehaviour<SubMenuManager>.Instance.SetUpPopWindow( true );

		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE( SoundManager.SE_SYS_WINDOW1 );
	}

	/// <summary>
	/// 単一値の情報をセットする
	/// </summary>
	/// <param name="_type">値の種類</param>
	/// <param name="_value">値</param>
	public void SetSingleValue( StatusMenuParams.ValueTypeSingle _type, int _value )
	{
		// Only PAP goes to both panes; every other listed type goes to the parameter pane alone,
		// and unlisted types are ignored. For example, (PAP, 5) sets Pap to 5 in the parameter
		// pane and calls SetPAP(5) on the upgrade pane.
		switch ( _type )
		{
		case StatusMenuParams.ValueTypeSingle.Level:
			window_param.SetValue( StatusMenuParams.ParamType.Level, _value );
			break;
			
		// The seconds value is passed on unchanged as MissionRecoverTime; no unit conversion
		// happens here.
		case StatusMenuParams.ValueTypeSingle.MissionPointRecoverTimeSec:
			window_param.SetValue( StatusMenuParams.ParamType.MissionRecoverTime, _value );
			break;

		case StatusMenuParams.ValueTypeSingle.PAP:
			window_param.SetValue( StatusMenuParams.ParamType.Pap, _value );
			window_upgrade.SetPAP( _value );
			break;

		case StatusMenuParams.ValueTypeSingle.MeleeAttack:
			window_param.SetValue( StatusMenuParams.ParamType.MeleeAttack, _value );
			break;

		case StatusMenuParams.ValueTypeSingle.GunsAttack:
			window_param.SetValue( StatusMenuParams.ParamType.GunAttack, _value );
			break;

		case StatusMenuParams.ValueTypeSingle.Critical:
			window_param.SetValue( StatusMenuParams.ParamType.Critical, _value );
			break;

		case StatusMenuParams.ValueTypeSingle.Venom:
			window_param.SetValue( StatusMenuParams.ParamType.Venom, _value );
			break;

		case StatusMenuParams.ValueTypeSingle.DeadlyVenom:
			window_param.SetValue( StatusMenuParams.ParamType.DeadlyVenom, _value );
			break;

		case StatusMenuParams.ValueTypeSingle.Leak:
			window_param.SetValue( StatusMenuParams.ParamType.Leak, _value );
			break;

		case StatusMenuParams.ValueTypeSingle.FatalLeak:
			window_param.SetValue( StatusMenuParams.ParamType.FatalLeak, _value );
			break;

		case StatusMenuParams.ValueTypeSingle.Jamming:
			window_param.SetValue( StatusMenuParams.ParamType.Jamming, _value );
			break;

		case StatusMenuParams.ValueTypeSingle.Stun:
			window_param.SetValue( StatusMenuParams.ParamType.Stun, _value );
			break;

		case StatusMenuParams.ValueTypeSingle.RecoveryPoint:
			window_param.SetValue( StatusMenuParams.ParamType.RecoveryPoint, _value );
			break;

		default:
			break;
		}
	}

	/// <summary>
	/// 現在値/最大値型の情報をセットする
	/// </summary>
	/// <param name="_type">値の種類</param>
	/// <param name="_current">現在値</param>
	/// <param name="_max">最大値</param>
	public void SetFractionValue( StatusMenuParams.ValueTypeFraction _type, int _current, int _max )
	{
		// Each fraction type maps to the ParamType of the same name, with both numbers passed
		// unchanged. For example, Hp with 80 and 100 sends 80 and 100 to the Hp entry. Unlisted
		// types are ignored.
		switch ( _type )
		{
		case StatusMenuParams.ValueTypeFraction.Exp:
			window_param.SetFractionValue( StatusMenuParams.ParamType.Exp, _current, _max );
			break;

		case StatusMenuParams.ValueTypeFraction.Hp:
			window_param.SetFractionValue( StatusMenuParams.ParamType.Hp, _current, _max );
			break;

		case StatusMenuParams.ValueTypeFraction.Op:
			window_param.SetFractionValue( StatusMenuParams.ParamType.Op, _current, _max );
			break;

		case StatusMenuParams.ValueTypeFraction.MissionPoint:
			window_param.SetFractionValue( StatusMenuParams.ParamType.MissionPoint, _current, _max );
			break;

		default:
			break;
		}
	}

	/// <summary>
	/// 基礎パラメータ情報をセットする
	/// </summary>
	/// <param name="_type">セット対象の基礎パラメータの種類</param>
	/// <param name="_base">基礎値</param>
	/// <param name="_bonus">加算値</param>
	public void SetBaseParameter( StatusMenuParams.BaseParamType _type,  int _base, int _bonus )
	{
		// Every listed base parameter is sent with the same base and bonus to both panes, so the
		// allocation pane shows the same figures as the parameter view.
		switch ( _type )
		{
		case StatusMenuParams.BaseParamType.Power:
			window_param.SetBaseParamValue( StatusMenuParams.BaseParamType.Power, _base, _bonus );
			window_upgrade.SetBaseParamValue( StatusMenuParams.BaseParamType.Power, _base, _bonus );
			break;

		case StatusMenuParams.BaseParamType.Technic:
			window_param.SetBaseParamValue( StatusMenuParams.BaseParamType.Technic, _base, _bonus );
			window_upgrade.SetBaseParamValue( StatusMenuParams.BaseParamType.Technic, _base, _bonus );
			break;

		case StatusMenuParams.BaseParamType.Mind:
			window_param.SetBaseParamValue( StatusMenuParams.BaseParamType.Mind, _base, _bonus );
			window_upgrade.SetBaseParamValue( StatusMenuParams.BaseParamType.Mind, _base, _bonus );
			break;

		case StatusMenuParams.BaseParamType.Vitality:
			window_param.SetBaseParamValue( StatusMenuParams.BaseParamType.Vitality, _base, _bonus );
			window_upgrade.SetBaseParamValue( StatusMenuParams.BaseParamType.Vitality, _base, _bonus );
			break;

		case StatusMenuParams.BaseParamType.Intelligence:
			window_param.SetBaseParamValue( StatusMenuParams.BaseParamType.Intelligence, _base, _bonus );
			window_upgrade.SetBaseParamValue( StatusMenuParams.BaseParamType.Intelligence, _base, _bonus );
			break;

		case StatusMenuParams.BaseParamType.Luck:
			window_param.SetBaseParamValue( StatusMenuParams.BaseParamType.Luck, _base, _bonus );
			window_upgrade.SetBaseParamValue( StatusMenuParams.BaseParamType.Luck, _base, _bonus );
			break;

		default:
			break;
		}
	}

	/// <summary>
	/// キャラクター名をセットする
	/// </summary>
	/// <param name="_name">名前</param>
	public void SetCharacterName( string _name )
	{
		// The name is shown only in the parameter pane.
		window_param.SetName( StatusMenuParams.NameType.Character, _name );
	}


	/// <summary>
	/// Unlike the setters above, this checks the upgrade pane for null first, so it does nothing if
	/// called before the load coroutine has built the pane.
	/// </summary>
	public void RequestSetupResetButton()
	{
		if( window_upgrade != null )
		{
			window_upgrade.RequestSetupStatusResetButton();
		}
	}
}
