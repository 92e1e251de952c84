/*
 * Shows queued messages one at a time by fading a CanvasGroup on the ToastMessage root. AddToast
 * only enqueues. Update dequeues a message when nothing is showing, then drives display_time
 * through fade-in, hold and fade-out, and clears is_display at the end, so the next message starts
 * on the following frame. Init drops both the queue and the message on screen.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// トーストメッセージ.
/// メッセージは順に溜まり、ToastMessage ルートの下のテキストに一つずつ表示される。それぞれフェードイン、
/// 表示、フェードアウトの後に次のメッセージが続く。
/// </summary>
public class UIToastMessage : SingletonMonoBehaviour<UIToastMessage>, IVisibleHandler
{
	#region Define
	private const string PATH_ROOT = "ToastMessage";
	private const float FADE_TIME = 0.25f;
	private const float DISPLAY_TIME = 2.5f;
	#endregion

	#region Variable
	private GameObject gobj_root;
	private Text text_message;
	private CanvasGroup canvas_group;

	private Queue<string> queue_message = new Queue<string>();
	private bool is_display;
	private float display_time;
	#endregion

	#region Unity callback
	private void Awake()
	{
		SetParent( "UICommonManager" );

		gobj_root = UIManager.FindChildObject( PATH_ROOT );
		// Without the root, the text and canvas stay null. Messages still pass through the queue
		// with their timing, but nothing is shown.
		if( null == gobj_root )
		{
			return;
		}
		text_message = gobj_root.GetComponentInChildren<Text>( true );
		canvas_group = gobj_root.GetComponentWithAdd<CanvasGroup>();
		canvas_group.alpha = 0f;
	}

	private void Update()
	{
		if( !is_display )
		{
			if( queue_message.Count <= 0 )
			{
				return;
			}
			show_message( queue_message.Dequeue() );
		}

		// This also runs in the frame a message is dequeued, so that first frame already advances
		// by deltaTime.
		display_time += Time.deltaTime;
		// One message takes 0.25 + 2.5 + 0.25 = 3.0 seconds. At display_time 2.9, for example, the
		// fade-out has run 0.15 of its 0.25 seconds.
		float total = FADE_TIME + DISPLAY_TIME + FADE_TIME;
		if( display_time >= total )
		{
			is_display = false;
			set_alpha( 0f );
			return;
		}

		if( display_time < FADE_TIME )
		{
			set_alpha( Interpolator.Interpolation( 0f, 1f, display_time, FADE_TIME, InterpolationType.Linear ) );
		}
		else if( display_time < FADE_TIME + DISPLAY_TIME )
		{
			set_alpha( 1f );
		}
		else
		{
			set_alpha( Interpolator.Interpolation( 1f, 0f, display_time - FADE_TIME - DISPLAY_TIME, FADE_TIME, InterpolationType.Linear ) );
		}
	}
	#endregion

	#region Public method
	/// <summary>
	/// トーストを追加する( 表示中の物が終わってから表示 )
	/// </summary>
	public void AddToast( string _message )
	{
		// Null and empty strings are dropped here, so they never take a display slot.
		if( string.IsNullOrEmpty( _message ) )
		{
			return;
		}
		queue_message.Enqueue( _message );
	}

	/// <summary>
	/// 表示中と待ちのトーストを消す
	/// </summary>
	public void Init()
	{
		queue_message.Clear();
		is_display = false;
		display_time = 0f;
		set_alpha( 0f );
	}

	public GameObject AttachVisibleHandler( VisibleHandler _visible_handler, UI_VIEW_TYPES _type )
	{
		return gobj_root;
	}
	#endregion

	#region Private method
	private void show_message( string _message )
	{
		is_display = true;
		display_time = 0f;
		if( null != text_message )
		{
			text_message.text = _message;
		}
		set_alpha( 0f );
	}

	private void set_alpha( float _alpha )
	{
		if( null != canvas_group )
		{
			canvas_group.alpha = _alpha;
		}
	}
	#endregion
}
