/*
 * Vertical scroller over a list of RectTransforms. It is a plain class, so its owner must call
 * Update each frame and DelCallBack when done. The constructor subscribes to UIManager button
 * events and creates a UIFlick. Each frame, movedHeight changes either by the flick drag delta,
 * which decays after release, or by a linear interpolation started by TouchTo. It is then clamped
 * or wrapped according to ScrollType, and update_contents places every item from its index and
 * movedHeight. A tap that never dragged past the margin reports the tapped item's index to the
 * ScrollOnTouchUp callback.
 */
using UnityEngine;
using System.Collections.Generic;


public class UIScroll
{
	/// <summary>
	/// Vertical flick movement of at least 10 marks the touch as a scroll, not a tap.
	/// </summary>
	private const int		move_margin				= 10;//スクロール動きを始めるのマージン
	private const float		move_pow				= 100.0f;
	/// <summary>
	/// Caps the per-frame movement to ±100.
	/// </summary>
	private const float		max_vec					= 100.0f;
	/// <summary>
	/// After release, move_vec shrinks by the factor (1 - dt*8) each frame, which is about 0.87 at
	/// 60 fps.
	/// </summary>
	private const float		reduce_speed			= 8.0f;

	/// <summary>
	/// 端をどう扱うかのタイプ
	/// </summary>
	public enum ScrollType
	{
		Clamp,//端からは移れない
		Unlimited//端から端まで飛べる
	}



	private ScrollOnTouchUp						up_event;

	private List<RectTransform> list_rect_containts = new List<RectTransform>();

	private ScrollType							scroll_type;
	private UIFlick								flick;

	private float								target_height;//目標地点
	private float								interpolation_org_height = 0.0f;//補完の開始地点
	private float								interpolation_time = 0.32f;
	private float								current_time;
	private bool								interpolation_flg;
	private float								move_vec;//スクロールされていない時に、滑らかに移動する値

	private float								base_height;
	/// <summary>
	/// Stays 1 until SetScrollRect replaces it. A value of 0 makes content_duration infinite.
	/// </summary>
	private float num_in_base				= 1.0f;//表示枠内に何個表示するか

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public UIScroll()
	{
		SingletonMonoBehaviour<UIManager>.Instance.AddButtonEvent( this.on_button_event );
		flick = new UIFlick();
	}

	/// <summary>
	/// ドラッグ検知プロパティ
	/// </summary>
	public bool isScroll
	{
		get; private set;
	}

	/// <summary>
	/// ドラッグ移動プロパティ
	/// </summary>
	public float movedHeight
	{
		get; private set;
	}

	private float content_duration
	{
		get
		{
			// The height of one item slot. For example, base height 600 with 3 items shown gives
			// 200.
			return base_height / num_in_base;
		}
	}

	private float surplus_num
	{
		get
		{
			// For example, 5 items with 3 shown gives 2, and clamp_max_height is then 400 when the
			// slot is 200.
			return list_rect_containts.Count - num_in_base;
		}
	}

	private float clamp_max_height
	{
		get
		{
			return content_duration * surplus_num;
		}
	}

	/// <summary>
	/// ループのときの最大値
	/// </summary>
	private float loop_max_height
	{
		get
		{
			// With 5 items and a slot of 200, the max is 600 and the min is -400, a span of 1000
			// (5 slots). With 4 items the max is 400 and the min is -400.
			return content_duration * Mathf.Ceil(list_rect_containts.Count * 0.5f);
		}
	}
	/// <summary>
	/// ループのときの最小値
	/// </summary>
	private float loop_min_height
	{
		get
		{
			return -content_duration * Mathf.Floor(list_rect_containts.Count * 0.5f);
		}
	}

	/// <summary>
	/// 動かせる最大大きさ
	/// </summary>
	public float movedMax
	{
		get
		{
			switch(scroll_type)
			{
				case ScrollType.Clamp://Clampのとき
					return clamp_max_height;

				case ScrollType.Unlimited://Loopのとき
					// The wrap span is the full ring of items, count times content_duration.
					return loop_max_height - loop_min_height;
			}
			return 0.0f;
		}
	}



	#region 関数
	//コールバック設定
	public void SetCallBack( ScrollOnTouchUp _call )
	{
		up_event = _call;
	}

	//タッチされたかどうかを受け取る
	private void on_button_event( ButtonEventState _state , GameObject _gameobj , int _id )
	{
		switch( _state )
		{
			//制御を取ったとき
			case ButtonEventState.Touch :
				isScroll = false;
				break;

			//押されていて、動作をしているか
			case ButtonEventState.Press_In :
			case ButtonEventState.Press_Out :
				// Once set, isScroll stays true until the next Touch or Select.
				Vector2 delta = flick.GetMovedPos();
				if( Mathf.Abs( delta.y ) >= move_margin )
				{
					isScroll = true;
				}
				break;

			//ボタンが離させれて、動かしていない場合、
			case ButtonEventState.Select :
				if( !isScroll )
				{
					// Matches the released object against the items. up_event is invoked without a
					// null check, so SetCallBack must come first.
					for( int ii = 0 ; ii < list_rect_containts.Count ; ii++ )
					{
						if( _gameobj == list_rect_containts[ii].gameObject )
						{
							( this.up_event )( ii );
							break;
						}
					}
				}
				// Cleared after every release, so the next touch starts as a tap.
				isScroll = false;
				break;

			default :
				break;
		}
	}

	//対象を追加する
	public void AddContaint( RectTransform _rect )
	{
		this.list_rect_containts.Add( _rect );
		// Items also become flick raycast targets, so dragging over them scrolls.
		this.flick.AddCasterObject( _rect.gameObject );
	}

	/// <summary>
	/// レイキャストを置いておきたいオブジェクトを追加する
	/// </summary>
	public void AddFlickCastObject( GameObject _obj )
	{
		this.flick.AddCasterObject( _obj );
	}

	//ビューエリアのサイズを取得する
	public void SetScrollRect( float _scroll_height , float _show_containts )
	{
		//スクロールビューの高さ
		base_height = _scroll_height;
		//表示枠内にいくつ表示するか
		num_in_base = _show_containts;
	}

	//スクロールタイプを設定する
	public void SetScrollType( ScrollType _type )
	{
		scroll_type = _type;
	}

	//更新
	public void Update()
	{
		if( !interpolation_flg )
		{
			if( flick.IsTouch() )
			{
				// While touching, the frame's drag delta becomes the velocity directly.
				Vector2 delta = flick.GetDeltaPos();
				move_vec = delta.y;
			}
			else
			{
				move_vec -= move_vec * Time.deltaTime * reduce_speed;
			}
			move_vec = Mathf.Clamp( move_vec , -max_vec , max_vec );

			if( Mathf.Abs( move_vec ) <= 0.01f )
			{
				// Small remaining velocities snap to 0.
				move_vec = 0.0f;
			}
		}
		else
		{
			move_vec = 0.0f;
			// During interpolation movedHeight is overwritten from the start and target heights,
			// and move_vec is 0 so the += below adds nothing.
			movedHeight = Interpolator.Interpolation( interpolation_org_height , target_height , current_time , interpolation_time , InterpolationType.Liner );

			//指定した範囲内になったら終わる
			if( current_time >= interpolation_time )
			{
				target_height = 0.0f;
				move_vec = 0.0f;
				interpolation_flg = false;
			}

			current_time += Time.deltaTime;
			current_time = Mathf.Clamp( current_time , 0.0f , interpolation_time );
		}

		movedHeight += move_vec;

		// Bounds are applied before the items are positioned.
		calc_move();

		update_contents();
	}

	//高さの計算
	private void calc_move()
	{
		switch( scroll_type )
		{
			//Clampのとき
			case ScrollType.Clamp :
				clamp_move_height();
				break;
				//Loopのとき
			case ScrollType.Unlimited :
				loop_move_height();
				break;
		}
	}

	public void SetIndexPosition( int _index )
	{
		// Jumps at once and cancels any interpolation. For example, with a slot of 200, 3 shown
		// and index 2, the result is 200*(2-1) = 200.
		movedHeight = content_duration * ( _index - ( num_in_base - 1.0f ) * 0.5f ) ;
		interpolation_flg = false;

		move_vec = 0;
	}

	public void TouchTo( bool _is_next )
	{
		//次へ
		float con;
		if( _is_next )
		{
			// Next moves by one slot down in height and previous by one slot up: target =
			// movedHeight ∓ content_duration.
			con = -1.0f;
		}
		//前へ
		else
		{
			con = 1.0f;
		}

		//一度計算
		calc_move();

		target_height = content_duration * con + movedHeight;

		interpolation_org_height = movedHeight;

		move_vec = 0.0f;


		current_time = 0.0f;
		interpolation_flg = true;
	}

	//高さの調節
	//Clamp
	private void clamp_move_height()
	{
		if( movedHeight < 0 )
		{
			movedHeight = 0.0f;
		}
		// When there are fewer items than num_in_base, clamp_max_height is negative and wins. For
		// example, 2 items with 3 shown and a slot of 200 end at -200.
		if( movedHeight > clamp_max_height )
		{
			movedHeight = clamp_max_height;
		}
	}

	//Loop
	private void loop_move_height()
	{
		//Loopの時
		if( movedHeight < loop_min_height )
		{
			// Shifts by one span. For example, with a min of -400 and a max of 600, -450 becomes
			// 550.
			movedHeight = movedHeight - loop_min_height + loop_max_height;
		}
		if( movedHeight > loop_max_height )
		{
			movedHeight = movedHeight - loop_max_height + loop_min_height;
		}
	}

	//コンテンツ情報の更新
	private void update_contents()
	{
		for( int ii = 0 ; ii < list_rect_containts.Count ; ii++ )
		{
			// The centered slot offset. With 3 shown and a slot of 200, items 0, 1 and 2 sit at
			// 200, 0 and -200 before movedHeight is added.
			float height = ( ii - ( num_in_base - 1.0f ) * 0.5f ) * -content_duration;
			height += movedHeight;

			//ワールド外から行こうとしたら逆に行く
			if( height > loop_max_height )
			{
				float get = height - loop_max_height;
				get += loop_min_height;

				height = get;
			}
			if( height < loop_min_height )
			{
				float get = height - loop_min_height;
				get += loop_max_height;

				height = get;
			}

			// Null entries are skipped but still keep their slot index.
			if( null != list_rect_containts[ii] )
			{
				list_rect_containts[ii].anchoredPosition = new Vector2( 0.0f , height );
			}
		}
	}


	//破棄
	public void DelCallBack()
	{
		// Both subscriptions made in the constructor are removed, and the tap callback is dropped.
		flick.DelCallBack();
		SingletonMonoBehaviour<UIManager>.Instance.DelButtonEvent( this.on_button_event );
		up_event = null;
	}
	#endregion
}
