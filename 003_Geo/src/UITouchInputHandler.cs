/*
 * Turns raw touch or mouse input into per-pointer press events for UI objects that have a click
 * handler. UpdateInputEvent, called every frame, sends each pointer to update_pointer.
 * update_pointer records in dic_press_object the object hit when the pointer went down and reuses
 * it while the pointer is held. Each frame an event goes first to every pointer_event_blm
 * subscriber, then through list_pointer_event in order until one returns true. Release frames send
 * nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;

/// <summary>
/// UGUI のタッチ入力.
/// UpdateInputEvent は毎フレーム、クリックハンドラを持つオブジェクトを押した指（指が触れていなければ
/// マウス）をリスナーに渡す。先にボタンリスト、次にフリックのリスナーへ、どれかが受け取るまで渡す。
/// オブジェクトは押し始めた時のもの。
/// </summary>
public class UITouchInputHandler : MonoBehaviour
{
	#region Define
	public delegate void PointerEventBLM( ref TouchEventData _event_data );
	public delegate bool PointerEvent( ref TouchEventData _event_data, int _touch_id );

	private const string PATH_EVENT_SYSTEM = "UGuiRoot/EventSystem";
	private const int MOUSE_POINTER_ID = -1;
	#endregion

	#region Variable
	private PointerEventBLM pointer_event_blm;
	private List<PointerEvent> list_pointer_event = new List<PointerEvent>();
	// 指ごとの押した物体
	private Dictionary<int, GameObject> dic_press_object = new Dictionary<int, GameObject>();
	private List<RaycastResult> list_raycast = new List<RaycastResult>();
	#endregion

	#region Public method
	/// <summary>
	/// EventSystem の物体に付いたハンドラを返す( 無ければ付ける、EventSystem が無ければ null )
	/// </summary>
	public static UITouchInputHandler FindSelf()
	{
		GameObject go = GameObject.Find( PATH_EVENT_SYSTEM );
		if( null == go )
		{
			return null;
		}
		return go.GetComponentWithAdd<UITouchInputHandler>();
	}

	public void AddPointerEvent_BLM( PointerEventBLM _event )
	{
		// There is no duplicate check here, so adding the same delegate twice makes it run twice
		// per event.
		pointer_event_blm += _event;
	}

	public void AddPointerEvent( PointerEvent _event )
	{
		// Null and already-listed delegates are ignored. List order is the order in which
		// listeners are asked.
		if( null != _event && !list_pointer_event.Contains( _event ) )
		{
			list_pointer_event.Add( _event );
		}
	}

	public void DelPointerEvent( PointerEvent _event )
	{
		list_pointer_event.Remove( _event );
	}

	/// <summary>
	/// 入力を読んでリスナーへ渡す( UIManager.Update から毎フレーム )
	/// </summary>
	public void UpdateInputEvent()
	{
		if( Input.touchCount > 0 )
		{
			for( int i = 0; i < Input.touchCount; ++i )
			{
				Touch touch = Input.GetTouch( i );
				bool is_down = ( TouchPhase.Began == touch.phase );
				bool is_up = ( TouchPhase.Ended == touch.phase || TouchPhase.Canceled == touch.phase );
				update_pointer( touch.fingerId, touch.position, is_down, is_up );
			}
			return;
		}

		// The mouse is read only when no touch exists this frame, and only while button 0 is held
		// or on its release frame.
		if( Input.GetMouseButton( 0 ) || Input.GetMouseButtonUp( 0 ) )
		{
			update_pointer( MOUSE_POINTER_ID, Input.mousePosition, Input.GetMouseButtonDown( 0 ), Input.GetMouseButtonUp( 0 ) );
		}
	}
	#endregion

	#region Private method
	private void update_pointer( int _pointer_id, Vector2 _position, bool _is_down, bool _is_up )
	{
		EventSystem event_system = EventSystem.current;
		if( null == event_system )
		{
			return;
		}

		PointerEventData pointer = new PointerEventData( event_system );
		pointer.pointerId = _pointer_id;
		pointer.position = _position;

		GameObject press_object;
		// A raycast runs on the down frame, or when the pointer has no entry yet, for example one
		// first seen mid-press. A null hit is stored too, so a press that began on empty space
		// stays empty until release.
		if( _is_down || !dic_press_object.TryGetValue( _pointer_id, out press_object ) )
		{
			press_object = raycast_press_object( event_system, pointer );
			dic_press_object[ _pointer_id ] = press_object;
		}
		if( _is_up )
		{
			// 離した指は次のフレームから何も送らない( ボタン側が離されたと判断する )
			dic_press_object.Remove( _pointer_id );
			return;
		}
		if( null == press_object )
		{
			return;
		}
		pointer.pointerPress = press_object;

		TouchEventData event_data = new TouchEventData( pointer, _is_down );
		// event_data is passed by ref, so any change these subscribers make is what the list
		// listeners receive.
		if( null != pointer_event_blm )
		{
			pointer_event_blm( ref event_data );
		}
		for( int i = 0; i < list_pointer_event.Count; ++i )
		{
			if( list_pointer_event[ i ]( ref event_data, _pointer_id ) )
			{
				break;
			}
		}
	}

	private GameObject raycast_press_object( EventSystem _event_system, PointerEventData _pointer )
	{
		list_raycast.Clear();
		// RaycastAll returns hits sorted front to back. The first hit whose object or an ancestor
		// handles clicks is taken.
		_event_system.RaycastAll( _pointer, list_raycast );
		for( int i = 0; i < list_raycast.Count; ++i )
		{
			GameObject handler = ExecuteEvents.GetEventHandler<IPointerClickHandler>( list_raycast[ i ].gameObject );
			if( null != handler )
			{
				return handler;
			}
		}
		return null;
	}
	#endregion
}
