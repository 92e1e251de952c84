/*
 * Runs a status-upgrade window in which the player spends PAP points across the base parameters
 * with plus/minus buttons, previews the derived stats and then confirms through a Yes/No dialog
 * that sends an ApplyBaseParameterReq. Pending increments live in a_upgrade_value and used_pap
 * until a successful server response or a cancel, return or escape clears them through
 * cancel_update. The window also sets up a paid status-reset button: RequestSetupStatusResetButton
 * creates a ProductPurchaseController, and the purchase callbacks and a coroutine then refresh the
 * player status. UI references are looked up once in the constructor by path under window_root.
 * SetActive shows or hides the window and registers it with the focus manager.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;
using WordsAndText;
using UnityEngine.UI;
using Geo.Common.Packet;
using Geo.Common.GameParameter;
using Geo.Common.Packet.Billing;
using Garnorex.Photon.Packet;
using Geo.Common.Payment;

/// <summary>
/// Not a MonoBehaviour itself; it drives a GameObject hierarchy passed into the constructor and
/// reaches other systems through singleton managers.
/// </summary>
public class StatusMenuUpgradeWindow : IWindow
{

	const string path_button_return     = "SMB_Return";

	// // // // // // // // // // // // // // // // // // // // // // // //
	// パス
	// // // // // // // // // // // // // // // // // // // // // // // // //
	// 左側
	// HP
	const string path_max_hp_label		= "LeftSide/Param_0/TitleText";
	/// <summary>
	/// Paths are relative to window_root. Each TitleText gets fixed localized text in the
	/// constructor, and each NumText is kept as a Text reference so it can be rewritten with
	/// computed values.
	/// </summary>
	const string path_max_hp_text		= "LeftSide/Param_0/NumText";
	// OP
	const string path_max_op_label		= "LeftSide/Param_1/TitleText";
	const string path_max_op_text		= "LeftSide/Param_1/NumText";
	// 近接威力
	const string path_meleepower_label	= "LeftSide/Param_2/TitleText";
	const string path_meleepower_text	= "LeftSide/Param_2/NumText";
	// 射撃威力
	const string path_gunpower_label	= "LeftSide/Param_3/TitleText";
	const string path_gunpower_text		= "LeftSide/Param_3/NumText";
	// 会心
	const string path_critical_label	= "LeftSide/Param_4/TitleText";
	const string path_critical_text		= "LeftSide/Param_4/NumText";
	// ヘルプ
	const string path_tips_title		= "LeftSide/Tips/TextTitle";
	const string path_tips_label		= "LeftSide/Tips/Text";
	// ステータスリセット
	const string path_status_reset_button       = "LeftSide/ResetButton";
	const string path_status_reset_button_label = "LeftSide/ResetButton/TextStatusReset";
	const string path_status_reset_num 			= "LeftSide/ResetButton/TextNum";


	// 右側
	// ステータス値
	const string path_base_title_label  = "RightSide/PageTitle/Label";
	const string path_pap_label 		= "RightSide/PageTitle/LabelPAP";
	const string path_pap_text 			= "RightSide/PageTitle/NumPAP";
	/// <summary>
	/// Prefix only: the constructor appends the index, so parameter i is looked up at
	/// "RightSide/Status_" plus i, one object per BaseParamType value below Max.
	/// </summary>
	const string path_base_parameter 	= "RightSide/Status_";
	// オーダー
	const string path_decide_button		= "RightSide/UGB_Decide";
	const string path_decide_lavel		= "RightSide/UGB_Decide/Text";
	const string path_cancel_button		= "RightSide/UGB_Cancel";
	const string path_cancel_lavel		= "RightSide/UGB_Cancel/Text";

	/// <summary>
	/// Upper limit for a base parameter's current value plus its pending increase; used to clamp
	/// increments, to disable the plus button, and to pick the capped text colour.
	/// </summary>
	const int base_param_max 			= 999;

	GameObject window_root;
	CommonButton button_return;
	Text max_hp_text;
	Text max_op_text;
	Text meleepower_text;
	Text gunpower_text;
	Text critical_text;
	CommonButton 					button_status_reset;
	Text pap_text;
	CommonButton decide_button;
	CommonButton cancel_button;

	/// <summary>
	/// Indexed by BaseParamType; an entry stays null if its Status_ object is not found under the
	/// root.
	/// </summary>
	StatusMenuUpgradeBaseParameter[]	a_base_parameter 	= new StatusMenuUpgradeBaseParameter[(int)StatusMenuParams.BaseParamType.Max];
	ParamMessageBox 					param_message 		= new ParamMessageBox();

	/// <summary>
	/// Points reserved by the pending upgrade. Every change adds the same amount here and to
	/// a_upgrade_value, and cancel_update zeroes both, so this equals the sum of a_upgrade_value.
	/// </summary>
	int									used_pap			= 0;
	/// <summary>
	/// Pending, not yet sent increase per parameter, indexed like a_base_parameter; it only becomes
	/// real after decide_update gets a successful response.
	/// </summary>
	int									[]a_upgrade_value	= new int[(int)StatusMenuParams.BaseParamType.Max];

	//文字
	Color32 color_white = new Color32(255, 255, 255, 255);
	/// <summary>
	/// Used for previewed derived stats whose parameter has a pending increase; white means the
	/// value shown is the current one.
	/// </summary>
	Color32 color_yellow = new Color32(255, 245, 105, 255);
	
	/// <summary>
	/// Null until RequestSetupStatusResetButton runs; update_status_reset_button_state keeps the
	/// reset button disabled while it is null.
	/// </summary>
	ProductPurchaseController purchase_controller;
	/// <summary>
	/// Set on the first setup request so it runs once; the detail callback clears it again on
	/// failure so setup can be retried.
	/// </summary>
	bool is_setup_reset_button = false;
	//// // // // // // // // // // // // // // // // // // // // //
	// コンストラクタ
	public StatusMenuUpgradeWindow (GameObject _window_root)
	{
		// ルートオブジェクト保存
		window_root					= _window_root;

		// A missing return button is tolerated here, but on_event_return itself assumes the field
		// is set.
		button_return 				= get_child_button( path_button_return );
		// リターンボタンの登録
		if ( null != button_return ) {
			button_return.SetResponse( on_event_return );
		}

		max_hp_text					= get_child_text( path_max_hp_text );
		set_label_text ( path_max_hp_label, Singleton<TextDataManager>.Instance.GetMenuTextData( MenuTextID.MaxHP ));
		max_op_text						= get_child_text( path_max_op_text );
		set_label_text ( path_max_op_label, Singleton<TextDataManager>.Instance.GetMenuTextData( MenuTextID.MaxOP ));
		meleepower_text					= get_child_text( path_meleepower_text );
		set_label_text ( path_meleepower_label, Singleton<TextDataManager>.Instance.GetMenuTextData( MenuTextID.MeleePower ));
		gunpower_text					= get_child_text( path_gunpower_text );
		set_label_text ( path_gunpower_label, Singleton<TextDataManager>.Instance.GetMenuTextData( MenuTextID.GunPower ));
		critical_text					= get_child_text( path_critical_text );
		set_label_text ( path_critical_label, Singleton<TextDataManager>.Instance.GetMenuTextData( MenuTextID.CriticalPercent ));
		set_label_text ( path_tips_title, Singleton<TextDataManager>.Instance.GetMenuTextData(MenuTextID.Help) );
		set_label_text ( path_tips_label, Singleton<TextDataManager>.Instance.GetMenuTextData(MenuTextID.StatusUpgaradeTips) );

		// ステ欲パラメータウィンドウ生成
		for ( int i = 0 ; i < (int)StatusMenuParams.BaseParamType.Max ; i ++ ) {
			// Each parameter widget reports plus/minus presses back through on_upgrade_event
			// together with its own BaseParamType.
			GameObject base_parameter_object	= get_child_object( path_base_parameter + i.ToString() );
			if ( null != base_parameter_object ) {
				a_base_parameter[i] = new StatusMenuUpgradeBaseParameter ( base_parameter_object, get_base_param_name ( (StatusMenuParams.BaseParamType)i ), on_upgrade_event, (StatusMenuParams.BaseParamType)i );
			}
		}

		set_label_text ( path_base_title_label, Singleton<TextDataManager>.Instance.GetMenuTextData( MenuTextID.StatusUpgradeValue ));

		pap_text						= get_child_text( path_pap_text );
		set_label_text ( path_pap_label, Singleton<TextDataManager>.Instance.GetMenuTextData( MenuTextID.PAP ));

		// 決定ボタンの生成
		decide_button					= get_child_button( path_decide_button );
		if( null != decide_button ) {
			decide_button.SetResponse( on_event_decide);
		}
		set_label_text ( path_decide_lavel, Singleton<TextDataManager>.Instance.GetChoiceText( ChoiceTextID.Decide ));

		// メッセージボックス作成
		param_message.SetOverwrite( ParamMessageBox.OverwriteMode.Enable );
		// Selections2 dialog: the No button re-arms the decide button, and the Yes button runs
		// decide_update, which sends the request.
		param_message.SetParameters( MessageBoxType.Selections2, Singleton<TextDataManager>.Instance.GetMenuTextData( MenuTextID.ConfirmUpgradePAP ), true, ParamMessageBox.AlphaStrength.MIDDLE, TextAnchor.MiddleCenter );
		param_message.AddButtonParamater( Singleton<TextDataManager>.Instance.GetChoiceText( ChoiceTextID.No ), true, restore_decide_button, false );
		param_message.AddButtonParamater( Singleton<TextDataManager>.Instance.GetChoiceText( ChoiceTextID.Yes ), true, decide_update, false );

		// キャンセルボタン生成
		cancel_button					= get_child_button( path_cancel_button );
		if ( null != cancel_button ) {
			cancel_button.SetResponse( on_event_cancel );
		}
		set_label_text ( path_cancel_lavel, Singleton<TextDataManager>.Instance.GetChoiceText( ChoiceTextID.Cancel ));

		// ステータスアップデート値の初期化
		for ( int i = 0 ; i < (int)StatusMenuParams.BaseParamType.Max ; i ++ ) {
			// Start with nothing pending; used_pap is already 0 from its initializer.
			a_upgrade_value[i]	= 0;
		}
	}

	/// <summary>
	/// 入力許可中ならtrue
	/// </summary>
	public bool IsEnableControll{
		// Turned on and off by SetActive together with the focus manager registration.
		get; private set;
	}

	/// <summary>
	/// ウィンドウの優先順位
	/// </summary>
	public WindowPriority Priority {
		get{ return WindowPriority.StatusMenuUpgrade; }
	}

	/// <summary>
	/// Androidボタン入力があった場合に呼ばれる
	/// </summary>
	public void OnEscape (){
		// Escape discards any pending upgrade before returning to the parameter window, the same
		// way the return button does.
		cancel_update();

		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE( SoundManager.SE_SYS_CANCEL1 );
		// パラメータウィンドウに移行するよう指示を出す
		SingletonMonoBehaviour<StatusMenuManager>.Instance.ChangeWindow( StatusMenuManager.WindowState.Parameter );
	}

		/// <summary>
	/// ウィンドウが開かれるときに呼ばれる
	/// </summary>
	public void Initialize(){
		// ウィンドウが開かれるとき、アップグレードボタンを初期状態にする
		set_upgrade_button_default();
	}

	/// <summary>
	///ステータス上昇値が変更されたら呼ばれる
	/// </summary>
	/// <param name="_type">_value</param>
	void on_upgrade_event( StatusMenuParams.BaseParamType _type, int _value ){
		// _value is a signed step: positive from a plus button, negative from a minus button.
		bool	is_add	= ( _value > 0 ) ? true : false;
		
		int		pap	= PlayerStatusManager.Instance.personalAbilityPoint;

		// 上昇ボタンが入力されたとき、かつ上昇可能パラメータが足りなかったらそのまま返してしまう
		if ( pap - used_pap <= 0 && is_add ) {
			return;
		}

		int id		= (int)_type;

		// 入力されたパラメータが上記を超えていたら補正する
		if ( is_add ) {
			// 自由ポイントが足りなかったら補正
			if ( ( pap - used_pap ) < _value ) {
				// Example: 10 points, 8 reserved, +5 pressed → step becomes 2.
				_value	= pap - used_pap;
			}
			// パラメータがMAXを超えていたら補正
			if ( ( relay_status_value( _type ) + a_upgrade_value[id] + _value ) > base_param_max ) {
				// Example: base 995, pending 2, step +5 → 1002 exceeds 999, so step becomes
				// -(995+2-999) = 2, which lands exactly on the cap.
				_value	= - ( relay_status_value( _type ) + a_upgrade_value[id] - base_param_max );
			}
		}else{
			// 減らす場合は、使用済みポイント以上は下げない
			if ( - used_pap > _value ) {
				_value	= - used_pap;
			}
			// アップデート値がマイナスに行く場合は補正
			if ( a_upgrade_value[id] + _value < 0 ) {
				// Example: pending 1 on this parameter, step -3 → 1-3 = -2, so step becomes
				// -3-(-2) = -1 and the pending value drops to exactly 0.
				_value -= a_upgrade_value[id] + _value;;
			}
		}

		// アップデート値の登録
		a_upgrade_value[id]	+= _value;
		// 使用済みポイントに反映
		used_pap	+= _value;

		// 指定ステータスに設定
		int new_value	= (a_upgrade_value[id] + relay_status_value( _type ));
		// The derived stat turns yellow while this parameter has a positive pending increase.
		bool is_white 		= ( a_upgrade_value[id] > 0) ? false : true; 
		calc_and_set_param ( _type, new_value, is_white );

		// ポイント表示を更新
		pap_text.text			= ( pap - used_pap ).ToString();

		// 基本能力値パラメータ欄を更新
		StatusMenuUpgradeBaseParameter.TextColor text_color	= (StatusMenuUpgradeBaseParameter.TextColor)( (a_upgrade_value[id] > 0) ? 1 : 0);
		a_base_parameter[id].SetValue( new_value, text_color );

		// アップグレードボタンの活性判定を行う
		for ( int i = 0 ; i < (int)StatusMenuParams.BaseParamType.Max ; i ++ ) {
			// Plus is re-evaluated for every parameter, because reaching the cap on one parameter
			// or changing the reserved points affects them all.
			if ( a_upgrade_value[i] + relay_status_value( (StatusMenuParams.BaseParamType)i ) >= base_param_max ) {
				a_base_parameter[i].SetButtonActive( PlusMinusButtonSet.ButtonType.Plus, false );
			}else{
				a_base_parameter[i].SetButtonActive( PlusMinusButtonSet.ButtonType.Plus, true );
			}
		}

		// upバリューが先端なら減らすボタンを有効にする
		if ( is_add ) {
			a_base_parameter[id].SetButtonActive( PlusMinusButtonSet.ButtonType.Minus, true );
			// ポイントが無くなったらもう上げられない
			if ( ( pap - used_pap ) <= 0 ) {
				// With no free points left, plus is turned off everywhere, overriding the per-cap
				// pass above.
				foreach( StatusMenuUpgradeBaseParameter parameter in a_base_parameter ) {
					parameter.SetButtonActive( PlusMinusButtonSet.ButtonType.Plus, false );
				}
			}
		}else{
			// もし下げるなら
			if ( a_upgrade_value[id] <= 0 ) {
				a_base_parameter[id].SetButtonActive( PlusMinusButtonSet.ButtonType.Minus, false );
			}
		}

		// アップデートボタンの有効化判定
		if ( used_pap > 0 ) {
			// Decide and cancel are enabled only while something is pending; SetResponse both
			// registers the handler and reactivates the button.
			decide_button.SetResponse( on_event_decide );
			cancel_button.SetResponse( on_event_cancel );
		}else{
			decide_button.SetDeactive();
			cancel_button.SetDeactive();
		}

		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE( SoundManager.SE_SYS_SELECT1 );
	}

	/// <summary>
	/// パラメータ基礎値からステータス補正値を返す
	/// </summary>
	/// <returns>PlayerStatusから該当する値</returns>
	int relay_status_value ( StatusMenuParams.BaseParamType _param_id ){
		// Returns the player's current committed base value for the type; unknown types count as
		// 0, so they are clamped against the cap from zero.
		switch ( _param_id ) {
		case StatusMenuParams.BaseParamType.Power:			// S
			return PlayerStatusManager.Instance.basePower;
		case StatusMenuParams.BaseParamType.Technic:		// P
			return PlayerStatusManager.Instance.baseTechnic;
		case StatusMenuParams.BaseParamType.Mind:			// A
			return PlayerStatusManager.Instance.baseMind;
		case StatusMenuParams.BaseParamType.Vitality:		// V
			return PlayerStatusManager.Instance.baseVitality;
		case StatusMenuParams.BaseParamType.Intelligence:	// E
			return PlayerStatusManager.Instance.baseIntelligence;
		case StatusMenuParams.BaseParamType.Luck:			// L
			return PlayerStatusManager.Instance.baseLuck;
		default:
			return 0;
		}
	}
	
	/// <summary>
	///ステータスアップグレードボタンを初期状態にする
	/// </summary>
	void set_upgrade_button_default ( ){
		// Plus is available only when the player owns points. Minus is always off because this
		// state assumes nothing is pending; the pending arrays are not touched here, so callers
		// clear them.
		bool is_active	= ( PlayerStatusManager.Instance.personalAbilityPoint <= 0 ) ? false : true;

		foreach( StatusMenuUpgradeBaseParameter parameter in a_base_parameter ) {
			parameter.SetButtonActive( PlusMinusButtonSet.ButtonType.Minus, false );
			parameter.SetButtonActive( PlusMinusButtonSet.ButtonType.Plus, is_active );
		}

		decide_button.SetDeactive();
		cancel_button.SetDeactive();
	}

	/// <summary>
	/// ベースステータスタイプから文字を取得する
	/// </summary>
	/// <returns>ベースステータス文字列</returns>
	/// <param name="_param_type">ベースステータスタイプ定義</param>
	string get_base_param_name( StatusMenuParams.BaseParamType _param_type ) {
			switch ( _param_type ) {
			case StatusMenuParams.BaseParamType.Power:
				return Singleton<TextDataManager>.Instance.GetMenuTextData( MenuTextID.Power );
			case StatusMenuParams.BaseParamType.Technic:
				return Singleton<TextDataManager>.Instance.GetMenuTextData( MenuTextID.Technic );
			case StatusMenuParams.BaseParamType.Mind:
				return Singleton<TextDataManager>.Instance.GetMenuTextData( MenuTextID.Mind );
			case StatusMenuParams.BaseParamType.Vitality:
				return Singleton<TextDataManager>.Instance.GetMenuTextData( MenuTextID.Vitality );
			case StatusMenuParams.BaseParamType.Intelligence:
				return Singleton<TextDataManager>.Instance.GetMenuTextData( MenuTextID.Intelligence );
			case StatusMenuParams.BaseParamType.Luck:
				return Singleton<TextDataManager>.Instance.GetMenuTextData( MenuTextID.Luck );
			default:
				return string.Empty;
			}
	}

	/// <summary>
	/// ウィンドウルートからの指定パスにあるCommonButtonコンポーネントを返す
	/// CommonButtonでなかった場合nullが返る
	/// </summary>
	/// <returns>指定パスのCommonButtonコンポーネント</returns>
	/// <param name="_path">取得したいCommonButtonのパス</param>
	CommonButton get_child_button ( string _path ) {
		// FindChild resolves a slash-separated path below the root; the result is null when the
		// path is missing or the object has no CommonButton.
		Transform trans 	= window_root.transform.FindChild(_path);
		
		if ( null == trans ) {
			return null;
		}

		CommonButton gui	= trans.gameObject.GetComponent<CommonButton>();

		return gui;
		
	}

	/// <summary>
	/// ウィンドウルートからの指定パスにあるTextコンポーネントを返す
	/// Textでなかった場合nullが返る
	/// </summary>
	/// <returns>指定パスのTextコンポーネント</returns>
	/// <param name="_path">取得したいTextのパス</param>
	Text get_child_text ( string _path ) {
		// Same lookup as get_child_button, for a Text component.
		Transform trans 	= window_root.transform.FindChild(_path);
		
		if ( null == trans ) {
			return null;
		}
		
		Text gui	= trans.gameObject.GetComponent<Text>();
		
		return gui;
		
	}

	/// <summary>
	/// ウィンドウルートからの指定パスにあるGameObjectを返す
	///  GameObjectでなかった場合nullが返る
	/// </summary>
	/// <returns>指定パスのGameobject</returns>
	/// <param name="_path">取得したいGameObjectのパス</param>
	GameObject get_child_object ( string _path ) {
		// Returns the child object itself; null only when the path is not found.
		Transform trans 	= window_root.transform.FindChild(_path);
		
		if ( null == trans ) {
			return null;
		}
		
		return trans.gameObject;
		
	}

	/// <summary>
	///  指定パスのTextコンポーネントに文字を登録する
	/// </summary>
	/// <returns>無し</returns>
	/// <param name="_path">文字を設定したいTextまでのパス</param>
	/// <param name="_label_text">登録する文字</param>
	void set_label_text ( string _path, string _label_text ) {
		// Labels whose path is missing are silently skipped, so a broken path shows no text and
		// raises no error.
		Text gui = get_child_text( _path );
		if ( null != gui ) {
			gui.text = _label_text;
		}
	}

	#region 工程イベント。

	/// <summary>
	/// ステータスリセットボタンが押された時のイベント
	/// </summary>
	void on_event_status_reset ( ) {
		// ステータスリセット通信作成
		start_status_reset();

	}

	/// <summary>
	/// リターンが押された時のイベント
	/// </summary>
	void on_event_return () {
		// ボタン入力を無効にする
		button_return.SetResponse( on_event_return );

		// ここでウィンドウを閉じる作業を行う

		// アップグレード中なら変更点を取り消す
		cancel_update ();

		// 効果音を鳴らす
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE( SoundManager.SE_SYS_CANCEL1 );

		// パラメータウィンドウに移行するよう指示を出す
		SingletonMonoBehaviour<StatusMenuManager>.Instance.ChangeWindow(StatusMenuManager.WindowState.Parameter );
	}




	/// <summary>
	/// 決定ボタンが押された時のイベント
	/// </summary>
	void on_event_decide () {
		// 決定ダイアログ生成
		SingletonMonoBehaviour<MessageBoxManager>.Instance.CreateMessageBox( param_message );

		// 効果音を鳴らす
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE( SoundManager.SE_SYS_ENTER1 );
	}

	/// <summary>
	/// ステータス変更を決定する
	/// </summary>
	void decide_update ( ){
		// 0のアップグレードで決定しても変更は無い
		if ( used_pap <= 0 ) {
			// Guards the dialog's Yes button: with nothing reserved, no request is sent.
			return;
		}

		// 変更音鳴らす
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE( SoundManager.SE_SYS_STRENG );

		// ステータスアップパラメータ送信
		ApplyBaseParameterReq req = new ApplyBaseParameterReq( );
		// Every parameter is sent, including those with a 0 pending value; the window's enum is
		// mapped explicitly onto the packet's BaseParameterType.
		req.Add( BaseParameterType.Power,			a_upgrade_value[(int)StatusMenuParams.BaseParamType.Power] );
		req.Add( BaseParameterType.Technique,			a_upgrade_value[(int)StatusMenuParams.BaseParamType.Technic] );
		req.Add( BaseParameterType.Mind,			a_upgrade_value[(int)StatusMenuParams.BaseParamType.Mind] );
		req.Add( BaseParameterType.Vitality,		a_upgrade_value[(int)StatusMenuParams.BaseParamType.Vitality] );
		req.Add( BaseParameterType.Intelligence,	a_upgrade_value[(int)StatusMenuParams.BaseParamType.Intelligence] );
		req.Add( BaseParameterType.Luck,			a_upgrade_value[(int)StatusMenuParams.BaseParamType.Luck] );
		
		// response_call_back receives success, error, timeout or an invalid packet code; the
		// loading overlay shown next is hidden there.
		ReqResTimeoutTask.Create( req, Geo.Common.PacketCode.RequestCode.ApplyBaseParameter, response_call_back );

		// ロード表示開始
		SingletonMonoBehaviour<UILoadingManager>.Instance.Show();
	}

	/// <summary>
	/// 決定ボタンリストア
	/// </summary>
	void restore_decide_button () {
		// 決定を復帰させる
		decide_button.SetResponse( on_event_decide );

		// 効果音を鳴らす
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE( SoundManager.SE_SYS_CANCEL1 );
	}

	/// <summary>
	/// ステータスアップデート結果受信
	/// </summary>
	void response_call_back ( ReqResTimeoutResult _result, PacketBase _packet ) 
	{ 
		// ロード中表示を切る
		SingletonMonoBehaviour<UILoadingManager>.Instance.Hide();

		// 決定を復帰させる
		decide_button.SetResponse( on_event_decide );

		// On any failure the pending values stay in place with the decide button re-armed, so the
		// player can retry or cancel.
		switch ( _result ) {
		case ReqResTimeoutResult.InvalidPacketCode:
		case ReqResTimeoutResult.Error:
		case ReqResTimeoutResult.Timeout:
			break;
		case ReqResTimeoutResult.Success:

			// A null packet leaves res null and is treated like a failure.
			ApplyBaseParameterRes res = (ApplyBaseParameterRes)_packet;
			if ( null == res ) {
				break;
			}
			
			// 正常に通信エラーが無くてもリザルトが拒否されたら戻す
			if ( res.Result != RequestResult.Success ) {
				// The server can refuse the upgrade even when the exchange itself succeeded; this
				// is handled like a transport failure.
				break;
			}

			// 情報を更新
			PlayerStatusManager.Instance.ReseiveUpgradePatam( res.OwnPlayerStatus );

			// ステータスリセットボタンの状態を更新する
			update_status_reset_button_state();

			// 強化値を完成させる
			cancel_update();
			// Runs after the new status is stored, so cancel_update's RefleshUI redraws from the
			// committed values while it clears the now-applied pending state.
			break;
		}
	}

	/// <summary>
	/// アップグレードをキャンセルするボタンが押された時のイベント
	/// </summary>
	void on_event_cancel () {
		// ボタン入力を無効にする
		cancel_button.SetResponse( on_event_cancel );

		// アップグレードを取り消す
		cancel_update ();

		// 効果音を鳴らす
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE( SoundManager.SE_SYS_CANCEL1 );
	}

	/// <summary>
	/// アップグレードをキャンセルする
	/// </summary>
	void cancel_update ( ){
		// 0のアップグレードでは操作しない
		if ( used_pap == 0 ) {
			// With nothing pending there is nothing to undo, and RefleshUI is not called either.
			return ;
		}
		
		// 使用済みポイントを戻す
		used_pap	= 0;

		// アップグレード値を初期化
		for ( int i = 0 ; i < (int)StatusMenuParams.BaseParamType.Max ; i ++ ) {
			a_upgrade_value[i]	= 0;
		}

		// アップグレードボタンを初期状態にする
		set_upgrade_button_default();

		// ステータスウィンドウを更新
		SingletonMonoBehaviour<PlayerStatusManager>.Instance.RefleshUI ();
	}
	#endregion


	#region public変数CStateInterface継承関数

	/// <summary>
	/// ウィンドウ表示状態を変更する
	/// </summary>
	/// <returns>無し</returns>
	/// <param name="_is_active">変更したいアクティブ状態</param>
	public void SetActive ( bool _is_active ) {
		// The root is toggled first; focus registration and input enabling follow in the branch
		// below.
		window_root.SetActive( _is_active );

		if ( _is_active ) {
            // Only on opening: the return button is re-coloured, the window is registered for
            // focus, and the reset button state is rechecked, because battlefield or purchase
            // conditions may have changed while it was hidden.
            if ( null != button_return ) {
                button_return.SetDestinationColor();
            }

			// フォーカスマネージャに追加
			Singleton<WindowFocusManager>.Instance.OpenWindow( this );
			// 入力反映開始
			this.IsEnableControll	= true;

			// ステータスリセットボタンの状態チェック
			this.update_status_reset_button_state();
		}else{
			// フォーカスマネージャから削除
			Singleton<WindowFocusManager>.Instance.CloseWindow( this );
			// 入力反映停止
			this.IsEnableControll	= false;
		}
	}
	#endregion
	
	/// <summary>
	/// PlayerStatusからステータスを受け取ったときの
	/// 残りPAPのテキスト更新
	/// </summary>
	public void SetPAP(int _value){
		// Shows the player's remaining points and resets the plus/minus/decide buttons to match
		// them.
		pap_text.text = _value.ToString ( );
		this.set_upgrade_button_default();
	}
	

	/// <summary>
	/// 最終ステータス補正値をセットする
	/// </summary>
	/// <param name="_type">パラメータタイプ</param>
	/// <param name="_value_base">最終ステータス値</param>
	/// <param name="_value_bonus">ボーナス値</param>
	public void SetBaseParamValue( StatusMenuParams.BaseParamType _type, int _value_base, int _value_bonus ) {
		int index = (int)_type;
		// An out-of-range type writes into slot 0.
		if ( 0 > index || index >= (int)StatusMenuParams.BaseParamType.Max ) {
			index = 0;
		}
		
		// TextColor 2 marks a parameter already at or above the cap; otherwise 0. The value passed
		// here is committed, so the derived stat is drawn white.
		StatusMenuUpgradeBaseParameter.TextColor text_color	= (StatusMenuUpgradeBaseParameter.TextColor)( (_value_base >= base_param_max ) ? 2 : 0);
		a_base_parameter[index].SetValue( _value_base, text_color );
		a_base_parameter[index].SetBonusValue( _value_bonus );
		this.calc_and_set_param ( _type, _value_base, true );

		// ステータスリセットボタンの状態チェック
		this.update_status_reset_button_state();
	}

	//文字色設定
	void calc_and_set_param ( StatusMenuParams.BaseParamType _type, int _base_value, bool _is_white ) {
		
		// Routes a base value to the derived stat it drives and formats the calculated result.
		Color32 color = _is_white ? color_white : color_yellow;
		switch ( _type ) {
		case StatusMenuParams.BaseParamType.Power: 
			meleepower_text.color = color;
			meleepower_text.text		= Geo.Common.Player.StatusCalculator.CalcMeleePower ( _base_value ).ToString ();

			break;
		case StatusMenuParams.BaseParamType.Technic:
			gunpower_text.color = color;
			gunpower_text.text			= Geo.Common.Player.StatusCalculator.CalcGunPower ( _base_value ).ToString ();
			break;
		case StatusMenuParams.BaseParamType.Mind:
			max_op_text.color = color;
			max_op_text.text			= Geo.Common.Player.StatusCalculator.CalcMaxOp ( _base_value ).ToString ();
			break;
		case StatusMenuParams.BaseParamType.Vitality:
			max_hp_text.color = color;
			max_hp_text.text			= Geo.Common.Player.StatusCalculator.CalcMaxHp ( _base_value ).ToString ();
			break;
		// Intelligence has no derived-stat field on the left side, so only its parameter widget
		// changes.
		case StatusMenuParams.BaseParamType.Intelligence:
			// 知性は何も無し
			break;
		case StatusMenuParams.BaseParamType.Luck:
			critical_text.color = color;
			// The critical rate is shown with two decimals, for example 12.50.
			critical_text.text			= Geo.Common.Player.StatusCalculator.CalcCriticalRate ( _base_value ).ToString ("F2" );
			break;
		default:
			break;
		}
		
	}

	/// <summary>
	/// ステータスリセットのボタンを設定する
	/// 購入できる&&初期値じゃない場合、ボタンは活性になる
	/// </summary>
	void update_status_reset_button_state () {
		// The checks run in order and each can only clear is_valid: the controller must exist
		// without a purchase limit, the status must not be default, and the player must not be on
		// a battle field.
		bool is_valid = true;
		// PurchaseControllerがまだ作成されていない状態だとNullになるので、その場合ボタンは無効
		if (purchase_controller == null) {
			is_valid = false;
		} else {	// 購入制限がかかっていないこと
			is_valid = !( purchase_controller.isPurchaseLimit );
		}
			
		// 初期値の状態ならボタンは無効
		if ( PlayerStatusManager.IsEntity && PlayerStatusManager.Instance.IsDefaultStatus() ) {
			is_valid = false;
		}
		// バトルフィールド上ならボタンは無効
		if ( FieldManager.IsEntityInstance && FieldManager.Instance.IsBattleField() ) {
			is_valid = false;
		}
	
		// ボタンに指定された処理を適応する
		if( null != button_status_reset ){
			if( is_valid ) {
				button_status_reset.SetResponse( on_event_status_reset );
			}else{
				button_status_reset.SetDeactive();
			}
		}
	}

	/// <summary>
	/// ステータスリセットボタンを設定リクエスト
	/// </summary>
	public void RequestSetupStatusResetButton (){

		// 2回呼ばれるのを防ぐ
		if ( is_setup_reset_button ) {
			// The guard flag is set before the lookup, so a missing reset button is not searched
			// for again.
			return;
		}
		is_setup_reset_button = true;



		button_status_reset 	= get_child_button( path_status_reset_button );
		if ( null == button_status_reset ) {
			return;
		}
		// Called before the controller exists, so the button starts disabled until a later state
		// check.
		update_status_reset_button_state();

		// ステータスリセットアイテムIDで購入管理を初期化
		purchase_controller = new ProductPurchaseController( (SystemProductId)99000006 );
		// 詳細情報を送る
		purchase_controller.RequestProductDetail ( callback_purchase_detail );
	}

	void callback_purchase_detail( bool _is_success ) {
		if ( !_is_success ) {
			// Clearing the flag lets a later RequestSetupStatusResetButton call rebuild the button
			// and controller.
			is_setup_reset_button = false;
			return;
		}

		// ステータスをリセットで固定
		string label			= Singleton<TextDataManager>.Instance.GetChoiceText( ChoiceTextID.StatusReset );
		// 文字登録



		set_label_text ( path_status_reset_button_label, label );
		// 利用料金も設定
		if ( null != purchase_controller ) {
			// Shows the virtual-money price that the controller obtained from the detail request.
			set_label_text ( path_status_reset_num, purchase_controller.needPurchaseVirtualMoney.ToString() );
		}
	}

	/// <summary>
	/// Reached only from the reset button, which update_status_reset_button_state enables only
	/// while purchase_controller is non-null.
	/// </summary>
	void  start_status_reset () { 
		// 購入開始命令を送る
		purchase_controller.Begin( callback_on_finish_status_reset_purchase , callback_on_cancel_status_reset_purchase );
	}

	/// <summary>
	/// Three outcomes: the store step failed, the product application failed, or both succeeded and
	/// the status refresh begins.
	/// </summary>
	void callback_on_finish_status_reset_purchase	(OrbShopErrorCode _orbshop_result, ApplyStoreProductRes.ResultCode _apply_result, SystemProductId[] _applied_product_ids) {

		// クラウン通信結果失敗なら、ボタン入力を復活させ終了する
		if ( _orbshop_result != OrbShopErrorCode.PurchaseProductSuccess ) {
			// ボタンに指定された処理を適応する
			button_status_reset.SetResponse( on_event_status_reset );

			// A failed purchase step leaves the button usable so the player can try again.
			return;
		}
		// 通信結果が失敗なら、ボタンを無効化して終了する
		if ( _apply_result != ApplyStoreProductRes.ResultCode.Success ) {
			

			// ボタンに指定された処理を適応する
			button_status_reset.SetDeactive();
			
			// The purchase went through but applying it failed; the button is left disabled.
			return;
		}
		
		// ステータスリセット後の更新処理開始
		((MonoBehaviour)button_status_reset).StartCoroutine( coroutine_status_reset_process() );
	}

	/// <summary>
	/// A cancelled purchase re-derives the button state rather than simply re-enabling it.
	/// </summary>
	void callback_on_cancel_status_reset_purchase () { 
		// ボタンに指定された処理を適応する
		update_status_reset_button_state();
	}


	IEnumerator coroutine_status_reset_process () {

		// ロード待ち表示開始
		SingletonMonoBehaviour<UILoadingManager>.Instance.Show();

		// ステータス更新要求発行
		PlayerStatusManager.Instance.RequestRefleshStatus();
		// Polls once per frame until PlayerStatusManager reports the refresh response has arrived;
		// there is no timeout, so the loading overlay stays up until then.
		while ( !PlayerStatusManager.Instance.isRequestReceive ) {
			yield return null;
		}

		// ボタン状態再更新
		update_status_reset_button_state();


		// ロード待ち表示終了
		SingletonMonoBehaviour<UILoadingManager>.Instance.Hide();
		yield break;
	}
}
