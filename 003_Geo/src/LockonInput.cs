using UnityEngine;

/// <summary>
/// ロックオン用のイベント取得クラス.
/// </summary>
public class LockonInput
{
	// 無効な指情報.
	private const int	INVALID_FINGER_ID	= -1;
	/// <summary>
	/// 何かを押している時間.
	/// </summary>
	private const float LONG_TAP_SEC		= 0.3f;
	/// <summary>
	/// タップを認識する時間.
	/// </summary>
	private const float TAP_ENABLE_TIME		= 0.5f;
	/// <summary>
	/// タップを認識する移動距離.
	/// </summary>
	private const float TAP_ENABLE_MOVE_LENGTH_SQR = 900.0f;

	// タップダウン開始時間.
	private float 		tapdown_begin_time;
	// タップダウンした座標.
	private Vector2 	tapdown_pos;
	// タップした座標.
	private Vector2 	tap_pos;
	// タップ移動フラグ.
	private bool 		is_tapmove;
	// 指情報.
	private int			tapdown_finger_id;
	/// <summary>
	/// TapDown時のイベント.
	/// </summary>
	private TouchCallback tap_down_callback_event;
	/// <summary>
	/// ロックオンのイベント.
	/// </summary>
	private System.Action lockon_callback_event;
	/// <summary>
	/// Long状態のイベント.
	/// </summary>
	private System.Action long_tap_callback_event;
	/// <summary>
	/// カメラの抑制.
	/// </summary>
	private ICameraSuppression camera_suppression;

	/// <summary>
	/// コンストラクタ.
	/// </summary>
	/// <param name="_camera_suppression">カメラを抑制するもの.</param>
	public LockonInput( ICameraSuppression _camera_suppression )
	{
		// The finger ID starts invalid so update_long_tap does nothing before the first tap down.
		initalze_parameter();

		camera_suppression = _camera_suppression;
	}

	/// <summary>
	/// パラメータを初期化する.
	/// </summary>
	private void initalze_parameter()
	{
		tapdown_finger_id		= INVALID_FINGER_ID;
	}

	/// <summary>
	/// イベントを登録する.
	/// </summary>
	public void RegisterTouchEvent()
	{
		SingletonMonoBehaviour<UIManager>.Instance.touchManager.AddCallbackEventTapUp( on_event_tapup );
        SingletonMonoBehaviour<UIManager>.Instance.touchManager.AddCallbackEventTapDown( on_event_tapdown );
        SingletonMonoBehaviour<UIManager>.Instance.touchManager.AddCallbackEventMove( on_event_tapmove );
		// Resets a pending press so a tap down from before registering or releasing cannot set off
		// a long tap.
		initalze_parameter();
    }
	/// <summary>
	/// イベントを削除する.
	/// </summary>
	public void ReleaseTouchEvent()
	{
		SingletonMonoBehaviour<UIManager>.Instance.touchManager.DelCallbackEventTapUp( on_event_tapup );
		SingletonMonoBehaviour<UIManager>.Instance.touchManager.DelCallbackEventTapDown( on_event_tapdown );
		SingletonMonoBehaviour<UIManager>.Instance.touchManager.DelCallbackEventMove( on_event_tapmove );
		initalze_parameter();
    }

	/// <summary>
	/// タップが有効かどうか.
	/// </summary>
	private bool check_tap_enable(int _finger_id, Vector2 _pos)
	{
		// 3Dフィールドでなければ処理を行わない.
		if( !SingletonMonoBehaviour<SceneManager>.Instance.isCurrentField3D() )
		{
			return false;
		}
		// 指がButtonManagerに登録されていないものだった場合は何もしない
		if( !SingletonMonoBehaviour<UIManager>.Instance.buttonManager.IsEnableTouch(_finger_id) )
		{
			return false;
		}
		// メニューを開いてる時は動作させない
		if( SingletonMonoBehaviour<SubMenuManager>.Instance.isOpen )
		{
			return false;
		}
		// バーチャルスティック上のタッチだった場合は動作させない
		if( _finger_id == SingletonMonoBehaviour<UIVirtualStick>.Instance.curFingerId )
		{
			return false;
		}
		// The non-short-circuit | evaluates both properties.
		if(SingletonMonoBehaviour<UICommonChatWindow>.Instance.isDrag | SingletonMonoBehaviour<UICommonChatWindow>.Instance.isScroll)
		{
			return false;
		}
		if(SingletonDeletable<UIOtherPlayerInfoManager>.Instance.isActiveUI)
		{
			return false;
		}
		// 抑制エリア判定.
		if( camera_suppression.CheckSuppressionCollision( _pos, CameraSuppressionType.Lockon ) )
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// Update.
	/// </summary>
	public void Update()
    {
		// 長押しの判定.
        update_long_tap();
    }

    /// <summary>
    /// 長押し判定.
    /// </summary>
    private void update_long_tap()
    {
		// 対象のファイアIDでないなら無効.
		if( INVALID_FINGER_ID == tapdown_finger_id ) { return; }

		// 長押しの判定が出たら処理.
		if( (tapdown_begin_time + LONG_TAP_SEC) <= Time.time )
		{
			// 長押し判定が有効なら呼び出す.
			if( true == check_tap_enable( tapdown_finger_id, tapdown_pos ) 
			&&	null != long_tap_callback_event )
			{
				long_tap_callback_event();
				// 長押しが発行されたら指を離してもタップとして扱わない.
				is_tapmove = true;
			}

			// 変数の初期化.
			initalze_parameter();
		}
    }

	/// <summary>
	/// ロックオン画面タップ時の処理.
	/// </summary>
	/// <param name="_finger_id">指ID.</param>
	/// <param name="_pos">指座標.</param>
	private void on_event_tapdown( int _finger_id, Vector2 _pos)
	{
        if (!check_tap_enable(_finger_id, _pos))
        {
            return;
        }

		// 座標系を更新.
		tapdown_pos = tap_pos = _pos;
		// 移動してなければタップダウン.
		is_tapmove = false;
		// タップダウンしているかどうか.
		tapdown_finger_id = _finger_id;
		// タップダウン開始状態に設定.
		tapdown_begin_time	= Time.time;
        
		// イベントが登録されていればイベントを発行する.
        if( null != tap_down_callback_event)
        {
            tap_down_callback_event( _pos );
        }
    }

	/// <summary>
	/// ロックオン画面移動時の処理.
	/// </summary>
	/// <param name="_finger_id">指ID.</param>
	/// <param name="_delta_pos">変化率.</param>
	private void on_event_tapmove( int _finger_id, Vector2 _delta_pos )
	{
		// すでに移動していると判断したら抜ける.
		if( true == is_tapmove )	{ return; }

		// 移動を加算する.
		_delta_pos = UIManager.ConvertFullHdPosition(_delta_pos);
		tap_pos += _delta_pos;

		// ドラックしたと判定する.
		if( ( tap_pos - tapdown_pos ).sqrMagnitude > TAP_ENABLE_MOVE_LENGTH_SQR * UIManager.RelativeUIScale )
		{
			// ドラッグ判定に入ったが、タップダウンは維持しておく.
			is_tapmove = true;

			// ドラッグ状態 = ロングタップにはならない.
			initalze_parameter();
		}
	}

	/// <summary>
	/// ロックオン画面指を離した時の処理.
	/// </summary>
	/// <param name="_finger_id">指ID.</param>
	/// <param name="_pos">指座標.</param>
	private void on_event_tapup(int _finger_id, Vector2 _pos)
	{
		// 変数の初期化.
		initalze_parameter();

		// タップが有効か確認.
		if( !check_tap_enable( _finger_id, _pos ) )
		{
			return;
		}

		// 移動しているならタップは無効.
		if( true == is_tapmove )
		{
			return ;
		}

		// 一定時間経っていたら無効.
        if (Time.time - tapdown_begin_time > TAP_ENABLE_TIME)
		{
			return;
		}

		// ロックオンのイベントを発行.
		if( null != lockon_callback_event )
		{
			lockon_callback_event();
		}
	}

	/// <summary>
	/// ロックオン用にイベントを登録.
	/// </summary>
	/// <param name="_tap_down_callback">ロックオンTapDown時のコールバック.</param>
	public void RegisterTapDownCallback( TouchCallback _tap_down_callback )
	{
		tap_down_callback_event	= _tap_down_callback;
	}

	/// <summary>
	/// ロックオン用にイベントを登録.
	/// </summary>
	/// <param name="_lockon_callback">ロックオンのコールバック.</param>
	public void RegisterLockonCallback( System.Action _lockon_callback )
	{
		lockon_callback_event	= _lockon_callback;
	}

	/// <summary>
	/// ロングタップ用にイベントを登録.
	/// </summary>
	/// <param name="_long_tap_callback">ロングタップ用のコールバック.</param>
	public void RegisterLongTapCallback( System.Action _long_tap_callback )
	{
		long_tap_callback_event	= _long_tap_callback;
	}
	
	/// <summary>
	/// TapDownのデリゲート定義.
	/// </summary>
	/// <param name="_screen_position">スクリーン座標.</param>
	public delegate void TouchCallback( Vector2 _screen_position );
}
