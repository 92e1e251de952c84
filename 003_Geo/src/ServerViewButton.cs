/*
 * Drives one server-selection button: Initialize caches the root and its child Image and Text
 * components by path, Disp and Hide toggle the root, and ChangeServerState records a
 * ServerViewManager.ServerState and recolours every cached part through set_button_display.
 * Initialize must run first, because Disp, ChangeServerState and SetSiblingAsSelect rely on the
 * cached fields it fills.
 */
using UnityEngine;
using UnityEngine.UI;
using Geo.Common.Packet;
using Geo.Common.LoadBalancing;

/// <summary>
/// 
/// サーバー選択表示ボタン
/// 
/// </summary>
public class ServerViewButton {

	#region 定義

	/// <summary>
	/// ■ボタン内部のパス
	///   基底
	/// </summary>
	const string path_base = "BaseImage";

	/// <summary>
	/// ■ボタン内部のパス
	///   状態表示（おちゃらか、ようす見中 等）
	/// </summary>
	const string path_state = "StateBase";

	/// <summary>
	/// ■ボタン内部のパス
	///   状態表示の内部文字
	/// </summary>
	const string path_state_text = "Text";

	/// <summary>
	/// ■ボタン内部のパス
	///   サーバー名
	/// </summary>
	const string path_server_name = "Name";

	/// <summary>
	/// ■ボタンのゲームオブジェクト
	/// </summary>
	GameObject button_root = null;
	/// <summary>
	/// サーバー状態情報
	/// </summary>
	public GameServerStatePacket gameServerStatePacket;

	#endregion

	#region メンバ変数

	/// <summary>
	/// ボタンの基底画像
	/// </summary>
	Image image_base = null;

	/// <summary>
	/// 状態の周囲の画像
	/// </summary>
	Image image_state = null;

	/// <summary>
	/// 状態（おちゃらか、ようす見中 等）を示すテキスト
	/// </summary>
	Text text_state = null;

	/// <summary>
	/// サーバー名を示すテキスト
	/// </summary>
	Text text_server_name = null;

	#endregion

	#region プロパティ

	/// <summary>
	/// ボタンのRectTransform
	/// </summary>
	public RectTransform rectRoot { get; private set; }

	/// <summary>
	/// サーバーの状態
	/// </summary>
	public ServerViewManager.ServerState serverState { get; private set; }
	#endregion

	#region メソッド

	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="_button_root">ボタンのGameObject</param>
	public void Initialize( GameObject _button_root ) {

		// With a null root nothing is cached, so button_root stays null and later Disp and Hide
		// calls return without effect.
		if( null == _button_root ) {
			return;
		}

		// ボタンのゲームオブジェクトの保存
		button_root = _button_root;

		// SetSiblingAsSelect uses this RectTransform as the parent for the selection frame and
		// line.
		rectRoot = _button_root.GetComponent<RectTransform>();

		// The button is registered with UIManager before any child lookup, so it stays registered
		// even if a child lookup below ends Initialize early.
		UIManager.Instance.AddButton( _button_root );

		GameObject obj = null;

		// ボタン組み込み用のオブジェクトを取得
		obj = get_child_object( _button_root, path_base );
		// Each lookup ends Initialize at the first missing child, leaving the remaining fields
		// null and the initial Stop display unapplied.
		if( null == obj ) {
			return;
		}
		image_base = obj.GetComponent<Image>();

		// 文字以外の表示を取得
		obj = get_child_object( _button_root, path_state );
		if( null == obj ) {
			return;
		}
		image_state = obj.GetComponent<Image>();

		// 文字表示を取得
		obj = get_child_object( _button_root, path_state + "/" + path_state_text );
		if( null == obj ) {
			return;
		}
		text_state = obj.GetComponent<Text>();

		// サーバー名
		obj = get_child_object( _button_root, path_server_name );
		if( null == obj ) {
			return;
		}
		text_server_name = obj.GetComponent<Text>();

		// 初期状態は（停止中）
		serverState = ServerViewManager.ServerState.Stop;
		set_button_display( serverState );
	}

	/// <summary>
	/// 表示.
	/// </summary>
	/// <param name="_server_id">Server identifier.</param>
	public void Disp( int _server_id ) {
		if( null == button_root ) {
			return;
		}

		button_root.SetActive( true );

		// Only the name is set here; gameServerStatePacket and the state colours are left as they
		// were.
		text_server_name.text = TextDataManager.Instance.GetServerName( _server_id );

	}

	public void Disp( GameServerStatePacket _packet ) {

		if( null == _packet) {
			return;
		}

		if( null == button_root ) {
			return;
		}

		// The packet is kept on the button so callers can read its data later through
		// gameServerStatePacket.
		gameServerStatePacket = _packet;

		button_root.SetActive( true );

		text_server_name.text = TextDataManager.Instance.GetServerName( _packet.ServerId );
	}

	/// <summary>
	/// 非表示.
	/// </summary>
	public void Hide() {
		if( null == button_root ) {
			return;
		}

		button_root.SetActive( false );
	}

	/// <summary>
	/// ボタン内のオブジェクト取得
	/// </summary>
	/// <returns>オブジェクト</returns>
	/// <param name="_root">子オブジェクトを検索するオブジェクト</param>
	/// <param name="_path">オブジェクトのパス</param>
	private GameObject get_child_object( GameObject _root, string _path ) {

		if( null == _root ) {
			return null;
		}

		// FindChild resolves a slash-separated path relative to the root and yields null when any
		// segment is absent.
		Transform t = _root.transform.FindChild( _path );
		if( null == t ) {
			return null;
		}

		return t.gameObject;
	}

	/// <summary>
	/// 親子関係を組み替え最後の子供にする
	/// </summary>
	/// <param name="_frame">状態遷移時枠オブジェクト</param>
	/// <param name="_line">状態遷移時枠申し訳程度ラインオブジェクト</param>
	public void SetSiblingAsSelect( RectTransform _frame, RectTransform _line ) {
		// Both objects are moved under this button before reordering, so the sibling calls below
		// act among this button's children.
		_frame.SetParent( rectRoot.transform );
		_line.SetParent( rectRoot.transform );
		// The frame becomes the last child and draws on top, while the line becomes the first
		// child and draws behind the button's own parts.
		_frame.SetAsLastSibling();
		_line.SetAsFirstSibling();
		// Zeroing anchoredPosition places both objects on their anchor inside the new parent,
		// whatever their position under the previous parent.
		_frame.anchoredPosition = Vector2.zero;
		_line.anchoredPosition = Vector2.zero;
	}

	/// <summary>
	/// 状態の変更を反映
	/// </summary>
	public void ChangeServerState( ServerViewManager.ServerState _new_state ) {
		// The stored state is updated before redrawing, so serverState always matches the last
		// colours applied.
		serverState = _new_state;
		set_button_display( _new_state );
	}

	/// <summary>
	/// ボタン表示切替
	/// </summary>
	private void set_button_display( ServerViewManager.ServerState _state ) {

		// テキスト更新
		text_state.text = TextDataManager.Instance.GetServerStateText( _state );

		// 色更新
		text_state.color = get_color_state_text( _state );

		// 雰囲気色更新
		image_state.color = get_color_state( _state );

		// ボタン基本色更新
		image_base.color = get_color_base( _state );

		// サーバー名称色
		text_server_name.color = get_color_name( _state );
	}

	/// <summary>
	/// 状態色取得
	/// </summary>
	private static Color get_color_state( ServerViewManager.ServerState _state ) {
		// Color32 channels run from 0 to 255 and convert to Color by dividing by 255, so 185
		// becomes about 0.725; alpha 255 makes every state colour opaque.
		switch( _state ) {
			case ServerViewManager.ServerState.Comfortable:
				return new Color32( 185, 255, 115, 255 );
			case ServerViewManager.ServerState.Busy:
				return new Color32( 230, 200, 100, 255 );
			case ServerViewManager.ServerState.Full:
				return new Color32( 205, 115, 105, 255 );
			case ServerViewManager.ServerState.Stop:
				return new Color32( 95, 95, 95, 255 );
		}

		// Any value outside the four cases falls back to white.
		return Color.white;
	}

	/// <summary>
	/// 状態色(文字)取得
	/// </summary>
	private static Color get_color_state_text( ServerViewManager.ServerState _state ) {
		switch( _state ) {
			case ServerViewManager.ServerState.Comfortable:
			case ServerViewManager.ServerState.Busy:
			case ServerViewManager.ServerState.Full:
				return Color.white;
			case ServerViewManager.ServerState.Stop:
				// Only Stop greys the state text; the three running states share white.
				return new Color32( 170, 170, 170, 255 );
		}

		return Color.white;
	}

	/// <summary>
	/// ボタン名前色
	/// </summary>
	private static Color get_color_name( ServerViewManager.ServerState _state ) {
		switch( _state ) {
			case ServerViewManager.ServerState.Comfortable:
			case ServerViewManager.ServerState.Busy:
			case ServerViewManager.ServerState.Full:
				return new Color32( 95, 95, 95, 255 );
			case ServerViewManager.ServerState.Stop:
				return new Color32( 64, 57, 57, 255 );
		}

		return Color.white;
	}

	/// <summary>
	/// ボタン基底色
	/// </summary>
	private static Color get_color_base( ServerViewManager.ServerState _state ) {
		switch( _state ) {
			case ServerViewManager.ServerState.Comfortable:
			case ServerViewManager.ServerState.Busy:
			case ServerViewManager.ServerState.Full:
				return Color.white;
			case ServerViewManager.ServerState.Stop:
				// Stop darkens the whole button base, while the running states keep it white.
				return new Color32( 137, 137, 137, 255 );
		}

		return Color.white;
	}
	#endregion
}
