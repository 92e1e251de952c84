/*
 * Turns Unity touch input into tap-down, tap-up, move and pinch callbacks once per frame. Update
 * clears per-frame flags and feeds each touch through update_touch_info into five TouchData slots
 * keyed by finger id. Fingers that moved are collected into a PinchData, which decides between a
 * one-finger move and a two-finger pinch. Slots not refreshed this frame are then reset, and the
 * registered delegates are called in the order the events were queued. A separate static table of
 * ten finger ids lets other code claim touches; LateUpdate frees claims whose finger has lifted
 * and tracks the left-mouse drag delta.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// タッチ入力を管理するクラス
/// </summary>
public class TouchManager : SingletonMonoBehaviour<TouchManager> {
	#region enum
	/// <summary>
	/// タッチ入力状態
	/// </summary>
	public enum TouchStatus
	{
		/// <summary>
		/// パネルからのタッチ入力無し
		/// </summary>
		None,
		/// <summary>
		/// 入力開始
		/// </summary>
		OnTouch,
		/// <summary>
		/// 入力ホールドorドラッグ
		/// </summary>
		HoldOrMove,
		/// <summary>
		/// 入力終了
		/// </summary>
		OnEnd,
	};

	/// <summary>
	/// ピンチイン/アウト入力状態
	/// </summary>
	public enum PinchInputState
	{
		/// <summary>
		/// 入力無し
		/// </summary>
		None,
		/// <summary>
		/// 入力１
		/// </summary>
		InputOne,
		/// <summary>
		/// 入力可能
		/// </summary>
		Available,
	};

	/// <summary>
	/// イベント作成タイプ
	/// </summary>
	public enum TouchEvents
	{
		/// <summary>
		/// 無し
		/// </summary>
		None,
		/// <summary>
		/// タッチダウン
		/// </summary>
		TapDown,
		/// <summary>
		/// タッチアップ
		/// </summary>
		TapUp,
		/// <summary>
		/// 移動
		/// </summary>
		Move,
		/// <summary>
		/// ピンチング
		/// </summary>
		Pinching,
	};
	#endregion

	#region struct
	/// <summary>
	/// タッチの状態管理用の構造体
	/// </summary>
	public struct TouchData
	{
		/// <summary>
		///  タッチの識別ID (-1 時は空き情報)
		/// </summary>
		public int finger_id;
		
		//  状態
		public TouchStatus state;
		/// <summary>
		/// 入力座標(開始)
		/// </summary>
		public Vector2 pos_begin;
		/// <summary>
		/// 入力座標(現在)
		/// </summary>
		public Vector2 pos_cur;
		/// <summary>
		/// 移動量
		/// </summary>
		public Vector2 pos_delta;

		/// <summary>
		/// 外部への処理伝達完了フラグ
		/// </summary>
		public bool b_update;

		/// <summary>
		/// 入力処理が無いかどうか
		/// </summary>
		/// <returns>
		/// true: 無し
		/// false: 有り
		/// </returns>
		public bool IsEmpty()
		{
			return (state == TouchStatus.None);
		}

		/// <summary>
		/// 入力を開始する
		/// </summary>
		/// <param name="_touch">
		/// The touch.
		/// </param>
		public void SetBegin(Touch _touch)
		{
			// Starts a slot for a finger seen for the first time; b_update keeps the slot from
			// being reset at the end of this frame.
			finger_id = _touch.fingerId;
			state = TouchStatus.OnTouch;
			pos_begin = _touch.position;
			pos_cur = _touch.position;
			b_update = true;
		}

		/// <summary>
		/// マウスでの入力開始
		/// </summary>
		/// <param name="_index">マウスボタンのインデックス</param>
		/// <param name="_pos">座標</param>
		public void SetBeginMouse(int _index, Vector2 _pos)
		{
			finger_id = _index;
			state = TouchStatus.OnTouch;
			pos_begin = pos_cur = _pos;
			b_update = true;
		}

		/// <summary>
		/// タッチ処理を更新する
		/// </summary>
		/// <param name="_touch">
		/// The touch.
		/// </param>
		public bool Update(Touch _touch)
		{
			// Only Moved and Stationary refresh position, delta and b_update and return true;
			// Stationary gives a zero delta but still keeps the slot alive. Ended marks OnEnd
			// without setting b_update, so the slot raises TapUp and is reset at frame end; Began
			// and Canceled change nothing, and that slot is likewise reset.
			switch (_touch.phase)
			{
			case TouchPhase.Began:
				// 変化が無い時はpositionに値は無い
				break;
			case TouchPhase.Moved:
			case TouchPhase.Stationary:
				state = TouchStatus.HoldOrMove;
				// For example, pos_cur (100,200) with the touch now at (104,195) gives pos_delta
				// (4,-5).
				pos_delta = _touch.position - pos_cur;
				pos_cur = _touch.position;
				b_update = true;

				return true;
			case TouchPhase.Ended:
				state = TouchStatus.OnEnd;
				break;
			case TouchPhase.Canceled:
				break;
			}
			return false;
		}

		/// <summary>
		/// マウス処理を更新
		/// </summary>
		/// <param name="_index">インデックス</param>
		/// <param name="_bDown">
		/// true   ：ボタン押されている
		/// false  ：ボタン押されていない
		/// </param>
		/// <param name="_pos">移動座標</param>
		public TouchStatus UpdateMouse(int _index, bool _bDown, Vector2 _pos)
		{
			// This is the mouse counterpart of Update: a held button acts like Moved, a released
			// one like Ended, and the new state is returned.
			if (_bDown)
			{
				state = TouchStatus.HoldOrMove;
				pos_delta = _pos - pos_cur;
				pos_cur = _pos;
				b_update = true;
			}
			else
			{
				state = TouchStatus.OnEnd;
			}

			return state;
		}

		/// <summary>
		/// データを初期化する
		/// </summary>
		public void Reset()
		{
			// finger_id -1 marks the slot as unowned, alongside state None, which is what IsEmpty
			// checks.
			finger_id = -1;
			state = TouchStatus.None;
			pos_begin = pos_cur = pos_delta = Vector2.zero;
			b_update = false;
		}
	}

	/// <summary>
	/// Collects, per frame, the first two fingers whose slot is in HoldOrMove, with their positions
	/// and deltas. State climbs from None to InputOne to Available, and Update rebuilds it every
	/// frame through Reset.
	/// </summary>
	public class PinchData {
		//  状態
		public PinchInputState state;

		/// <summary>
		///  最初に生成したイベントか？
		/// </summary>
		public bool b_1st_event;
		
		/// <summary>
		///  タッチの識別ID (-1 時は空き情報)
		/// </summary>
		public int[] finger_id = new int[2];
		public Vector2[] pos = new Vector2[2];
		public Vector2[] delta_pos = new Vector2[2];
		
		/// <summary>
		/// 初期化処理
		/// </summary>
		public void Reset(bool _b_last_pinch)
		{
			finger_id[0] = finger_id[1] = -1;
			delta_pos[0] = delta_pos[1] = pos[0] = pos[1] = Vector2.zero;
			state = PinchInputState.None;
			// b_1st_event is seeded with whether the previous frame pinched and is toggled when
			// this frame pinches, so it is true only on the first pinching frame: previous false
			// becomes true, previous true becomes false.
			b_1st_event = _b_last_pinch;
		}

		/// <summary>
		/// 処理を追加する
		/// </summary>
		/// <param name="_touch">
		/// The touch.
		/// </param>
		/// <returns>
		/// true   : タッチ入力認識
		/// false  : タッチ入力未認識
		/// </returns>
		public bool Add(Touch _touch, Vector2 _deltaPos)
		{
			// Once two fingers are held, a third or later one is refused with false; the first two
			// keep their order from Input.GetTouch.
			switch (state)
			{
			case PinchInputState.None:
				finger_id[0] = _touch.fingerId;
				pos[0] = _touch.position;
				state = PinchInputState.InputOne;

				delta_pos[0] = _deltaPos;
				break;
			case PinchInputState.InputOne:
				finger_id[1] = _touch.fingerId;
				pos[1] = _touch.position;
				state = PinchInputState.Available;
				delta_pos[1] = _deltaPos;
				break;
			case PinchInputState.Available:
				// 処理受付不可能なので失敗
				return false;
			}
			return true;
		}
		
		
		/// <summary>
		/// マウス処理を追加する
		/// </summary>
		/// <param name="_index">インデックス</param>
		/// <param name="_pos">座標</param>
		/// <param name="_deltaPos">移動量</param>
		public void AddMouse(int _index, Vector2 _pos, Vector2 _deltaPos)
		{
			// Same as Add but for mouse input; a third input is dropped without a result.
			switch (state)
			{
			case PinchInputState.None:
				finger_id[0] = _index;
				pos[0] = _pos;
				state = PinchInputState.InputOne;
				
				delta_pos[0] = _deltaPos;
				break;
			case PinchInputState.InputOne:
				finger_id[1] = _index;
				pos[1] = _pos;
				state = PinchInputState.Available;
				delta_pos[1] = _deltaPos;
				break;
			case PinchInputState.Available:
				break;
			}
		}
		
		/// <summary>
		/// 処理を更新する
		/// </summary>
		public void Update1stPinch()
		{
			b_1st_event = !b_1st_event;
		}
	}

	/// <summary>
	/// イベント情報
	/// </summary>
	public struct EventData
	{
		/// <summary>
		/// For Move events pos holds the delta, and for TapDown and TapUp it holds the screen
		/// position. For Pinching it is zero, with finger_id -1.
		/// </summary>
		public int finger_id;
		public TouchEvents touch_event;
		public Vector2 pos;
	}
	#endregion

	#region public
	#region delegate
	public delegate void EventMove(int _fingerID, Vector2 _deltaPos);
	/// <summary>
	/// PinchData is a class, so handlers see the shared cur_pinch; passing it by ref also lets a
	/// handler replace that field.
	/// </summary>
	public delegate void EventPinch(ref PinchData _refinPinchDat);
	public delegate void EventTapDown(int _fingerID, Vector2 _pos);
	public delegate void EventTapUp(int _fingerID, Vector2 _pos);
	#endregion
	#region property
	/// <summary>
	/// 無視 finger ID の設定
	/// </summary>
	public int ignoreTouchIndex { set { ingnore_pointer_id = value; } }
	#endregion
	#region MonoBehaviour
	/// <summary>
	/// 処理更新
	/// </summary>
	void Update () {
		#region tagTouch Info Initialize
		// Clearing b_update first means only slots refreshed during this frame survive
		// clear_noupdate_touch_data.
		for (int i = 0; i < a_touch_data.Length; i++) {
			a_touch_data[i].b_update = false;
		}
		#endregion


		
		#region tagTouches Information Initialize
		a_events.Clear();
		// This must run before the touch loop. It empties last frame's pinch candidates and
		// carries b_pinch_last into b_1st_event before that flag is cleared for this frame.
		cur_pinch.Reset(b_pinch_last);
		b_pinch_last = false;
		#endregion


		for (int i = 0; i < Input.touchCount; i++) {
			Touch input_touch = Input.GetTouch(i);

			// The ignored finger is skipped only while down; its Ended or Canceled phase still
			// passes, so its slot can send TapUp or be freed.
			if(input_touch.phase == TouchPhase.Moved ||
			   input_touch.phase == TouchPhase.Stationary ||
			   input_touch.phase == TouchPhase.Began) {
				//  無視 fingerID 有り
				if(input_touch.fingerId == ingnore_pointer_id) {
					continue;
				}
			}

			// Ended or Canceled makes a finger that has no slot yet report TapUp instead of
			// TapDown.
			bool b_force_touch_up =
				(input_touch.phase == TouchPhase.Ended ||
				 input_touch.phase == TouchPhase.Canceled);
			update_touch_info(input_touch, ref cur_pinch, b_force_touch_up);
		}

		#region tagTouch Information Update By Display
		switch (cur_pinch.state)
		{
		case PinchInputState.None:
			break;
		case PinchInputState.InputOne:
			// A single moving finger becomes a Move event once its squared delta reaches 0.001
			// square pixels; a Stationary finger's zero delta is dropped.
			if(THRESHOLD_TOUCH_MOVE_SQR <= cur_pinch.delta_pos[0].sqrMagnitude) {
				//  移動イベント
				EventData event_data;
				event_data.finger_id  = cur_pinch.finger_id[0];
				event_data.touch_event= TouchEvents.Move;
				event_data.pos		  = cur_pinch.delta_pos[0];
				a_events.Add(event_data);
			}
			else {
				//  無視
			}
			break;
		case PinchInputState.Available:
			{
				//  ピンチング
				EventData event_data;
				// Two fingers moving or holding give one Pinching event; handlers read the fingers
				// from cur_pinch rather than from the event.
				event_data.finger_id  = -1;
				event_data.pos		  = Vector2.zero;
				event_data.touch_event= TouchEvents.Pinching;
				a_events.Add(event_data);
			
				cur_pinch.Update1stPinch();
				// Remembered so the next frame's Reset knows the pinch is continuing.
				b_pinch_last = true;
			}
			break;
		}
		#endregion
		
		// Slots not refreshed this frame, including ones that just ended, are freed before the
		// callbacks run.
		clear_noupdate_touch_data();
		invoke_event_callback();
	}
	#endregion
	#endregion
	#region private

	#region classMember
	private const int DEFAULT_EVENTS_SIZE = 4;	//  デフォルトのサイズ
	private const float THRESHOLD_TOUCH_MOVE_SQR = 0.001f;	//  タッチ移動の閾値
	/// <summary>
	/// Caps the TouchData slots; a new finger arriving when all five are taken only logs a warning.
	/// </summary>
	private const int MAX_TOUCH_COUNT = 5;				//  最大タップ数
	#endregion
	#region needCleanup
	/// <summary>
	/// Whether the last Update produced a Pinching event.
	/// </summary>
	private bool b_pinch_last = new bool();
	#endregion
	#region memberValue
	/// <summary>
	/// Holds this frame's EventData boxed in an ArrayList; it is cleared at the start of each
	/// Update.
	/// </summary>
	private ArrayList a_events = new ArrayList(DEFAULT_EVENTS_SIZE);
	private PinchData cur_pinch = new PinchData();
	/// <summary>
	/// This is an array of structs: code changes elements in place through a_touch_data[i], which a
	/// copy into a local would not do.
	/// </summary>
	private TouchData[] a_touch_data = new TouchData[MAX_TOUCH_COUNT];

	#region delegate
	private EventTapDown event_tapDown = null;
	private EventTapUp event_tapUp  = null;
	private EventMove event_move  = null;
	private EventPinch event_pinch = null;
	#endregion
	#region tagFingerIds
	/// <summary>
	/// Static, so claims are shared across instances. It is allocated in Awake, so the static
	/// helpers need an Awake to have run first.
	/// </summary>
	private static int[] fingerIds;
	#endregion
	#endregion
	#region zHack
	/// <summary>
	/// Finger id that Update skips while it is down; -1 by default.
	/// </summary>
	private int ingnore_pointer_id = -1;
	#endregion

	/// <summary>
	/// Left-mouse position from the last LateUpdate while the button was held, null otherwise.
	/// Because it starts at zero rather than null, the first delta equals the whole mouse position.
	/// </summary>
	public Vector3? oldMousePos = Vector3.zero;
	public Vector3 deltaMousePos = Vector3.zero;

	#region function
	/// <summary>
	/// タッチした指のIDか
	/// </summary>
	/// <returns>
	/// true 登録されている / false 登録されてない
	/// </returns>
	/// <param name='fid'>
	/// 識別子
	/// </param>
	public static bool ContainsFingerId(int fid)
	{
		// Linear search of the claim entries; -1 marks a free entry.
		for (int i = 0; i < fingerIds.Length; ++i)
		{
			if (fingerIds[i] == fid)
				return true;
		}
		return false;
	}
	
	/// <summary>
	/// 登録するか（判定して登録する）ここで登録されているかチェックして使用するかを決める
	/// </summary>
	/// <returns>
	/// true is 使用する / false is 使用しない
	/// </returns>
	/// <param name='fid'>
	/// 使用するタッチの識別子
	/// </param>
	public static bool AddUsedFingerId(int fid)
	{
		// Claiming an id that is already claimed succeeds without adding a second entry. Otherwise
		// the first -1 entry takes the id; false means all entries are in use.
		if (ContainsFingerId(fid) == true) return true;
		
		for (int i = 0; i < fingerIds.Length; ++i)
		{
			if (fingerIds[i] < 0)
			{
				fingerIds[i] = fid;
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// 解除する
	/// </summary>
	/// <param name='fid'>
	/// 解除するタッチの識別子
	/// </param>
	public static void RemoveUsedFingerId(int fid)
	{
		// Negative ids are ignored. Only the first matching entry is freed, which is enough
		// because AddUsedFingerId never stores an id twice.
		if (fid < 0) return;
		for (int i = 0; i < fingerIds.Length; ++i)
		{
			if (fingerIds[i] == fid)
			{
				fingerIds[i] = -1;
				break;
			}
		}
	}
	
	/// <summary>
	/// タッチ入力開始
	/// </summary>
	/// <param name="pos"></param>
	/// <returns></returns>
	public static bool GetTouchBegan(out Vector2 pos) {
		// Independent of the slot tables: reports the first touch now in Began on Android or
		// iPhone, or a left-button press this frame elsewhere. pos is zero when there is none.
		if (IsTouchDevice) {
			for (int i = 0; i < Input.touchCount; i++) {
				Touch t = Input.GetTouch(i);
				if (t.phase == TouchPhase.Began) {
					pos = t.position;
					return true;
				}
			}
		} else {
			if (Input.GetMouseButtonDown(0)) {
				pos = Input.mousePosition;
				return true;
			}
		}
		pos = Vector2.zero;
		return false;
	}

	/// <summary>
	/// 使用プラットフォームが、スマートフォンかどうか
	/// </summary>
	public static bool IsTouchDevice {
		get { return Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer; }
	}

	/// <summary>
	/// デバッグUI : TouchManager列挙出力
	/// </summary>
	/// <returns>
	/// 押されている指ID一覧
	/// </returns>
	public static string DebugLog() {
		if (fingerIds == null) return string.Empty;
		string ret = "押されている指ID[";
		for (int i = 0; i < fingerIds.Length; ++i)
		{
			ret += fingerIds[i] + ",";
		}
		ret += "]";
		return ret;
	}

	private List<int> list_temp_finger_id = new List<int>();

	void Awake()
	{
		SetParent("UIManager");

		// Reallocated on every Awake, which wipes any claims; ten entries, with -1 meaning free.
		fingerIds = new int[10];
		for (int i = 0; i < fingerIds.Length; ++i)
		{
			fingerIds[i] = -1;
		}

		// Reset gives each slot finger_id -1. Left at the default 0, a free slot would match
		// finger 0 in update_touch_info, which would then find it empty and drop that touch's
		// frame.
		for (int i = 0; i < a_touch_data.Length; i++) {
			a_touch_data[i].Reset();
		}
	}

	void LateUpdate()
	{
		// The delta is measured only from a position saved while the button was held. For example,
		// held at (100,50) last frame and now at (110,50) gives (10,0,0); the frame after a fresh
		// press gives zero.
		deltaMousePos = oldMousePos != null ? Input.mousePosition - oldMousePos.Value : Vector3.zero;
		oldMousePos = Input.GetMouseButton(0) ? (Vector3?)Input.mousePosition : null;

		// Frees claims whose finger no longer appears among the current touches. With no touches
		// at all, as with mouse-only input, every claim is cleared here each frame.
		int nTouchCount = Input.touchCount;
		list_temp_finger_id.Clear();
		if (nTouchCount > 0)
		{
			for (int i = 0; i < nTouchCount; i++)
				list_temp_finger_id.Add(Input.GetTouch(i).fingerId);
		}

		for (int i = 0; i < fingerIds.Length; ++i)
		{
			bool contain = false;
			for (int j = 0; j < list_temp_finger_id.Count; ++j)
			{
				if (list_temp_finger_id[j] == fingerIds[i])
				{
					contain = true;
					break;
				}
			}

			// 押されてない時は -1 にする
			if (contain == false)
			{
				fingerIds[i] = -1;
			}
		}

	}

	/// <summary>
	/// 処理を追加する
	/// </summary>
	/// <param name="_touch">
	/// The touch.
	/// </param>
	/// <param name="_pinchDat">
	/// The pinch data.
	/// </param>
	/// <param name="_is_force_touch_up">
	/// true   : ピンチ時処理
	/// false  : 通常処理
	/// </param>
	private bool update_touch_info(Touch _touch, ref PinchData _pinchDat, bool _is_force_touch_up)
	{
		int empty_index = -1;
		int touch_index = -1;
		// A single pass finds the first free slot and the slot this finger already owns. The match
		// ends the scan, and the free slot is used only when there is no match.
		for (int i = 0; i < a_touch_data.Length; i++) {
			if (a_touch_data[i].IsEmpty() && (empty_index < 0)) {
				//  空き情報
				empty_index = i;
			}
			if (a_touch_data[i].finger_id == _touch.fingerId) {
				//  入力情報
				touch_index = i;
				break;
			}
		}

		bool b_pinch = false;
		// On a finger's first sighting it takes a free slot and queues TapDown, or TapUp if it
		// already ended or was cancelled, so a touch seen only in its final frame still reports a
		// tap-up.
		if (touch_index < 0) {
			//  対象の入力情報が存在しない
			if (0 <= empty_index) {
				//  入力を受け入れられる
				a_touch_data[empty_index].SetBegin(_touch);
				//  新規入力イベント発生
				EventData event_data;
				event_data.finger_id = _touch.fingerId;
				if (_is_force_touch_up) {
					event_data.touch_event = TouchEvents.TapUp;
				}
				else {
					event_data.touch_event = TouchEvents.TapDown;
				}
				event_data.pos = _touch.position;
				a_events.Add(event_data);
			}
			else {
				//  入力を受け付けられない
				Debug.LogWarning("# Warn a_touch_data is full !");
			}
		} else {
			//  対象の入力情報あり
			if (!a_touch_data[touch_index].IsEmpty()) {
				//  入力情報がある
				b_pinch = a_touch_data[touch_index].Update(_touch);
				// HoldOrMove fingers become pinch candidates; PinchData takes the first two, and
				// Update later decides between move and pinch.
				if (a_touch_data[touch_index].state == TouchStatus.HoldOrMove) {
					//  座標変更あり
					if (!_pinchDat.Add(_touch, a_touch_data[touch_index].pos_delta)) {
						//  ピンチイン・ピンチアウトの処理候補には入らなかった
						//  → 移動処理
						EventData event_data;
						event_data.finger_id  = _touch.fingerId;
						event_data.touch_event= TouchEvents.Move;
						event_data.pos		  = a_touch_data[touch_index].pos_delta;
					}
				}
				else if (a_touch_data[touch_index].state == TouchStatus.OnEnd) {
					//  タッチ終了
					EventData event_data;
					// For an ended finger, TapUp is queued at its final position; the slot is
					// reset at frame end because Update left b_update false.
					event_data.finger_id = _touch.fingerId;
					event_data.touch_event = TouchEvents.TapUp;
					event_data.pos = _touch.position;
					a_events.Add(event_data);
				}
			}
		}
		return b_pinch;
	}

	/// <summary>
	/// コールバック処理
	/// </summary>
	private void invoke_event_callback()
	{
		// Events are dispatched in queue order: taps from the touch loop first, then the single
		// Move or Pinching event from the pinch check.
		for (int i = 0; i < a_events.Count; i++) {
			// Unboxes the struct stored in the ArrayList.
			EventData eventData = (EventData)a_events[i];
			switch (eventData.touch_event) {
			case TouchEvents.TapDown:
				if (event_tapDown != null) {
					event_tapDown(eventData.finger_id, eventData.pos);
				}
				break;
			case TouchEvents.TapUp:
				if (event_tapUp != null) {
					event_tapUp(eventData.finger_id, eventData.pos);
				}
				break;
			case TouchEvents.Move:
				if (event_move != null) {
					event_move(eventData.finger_id, eventData.pos);
				}
				break;
			case TouchEvents.Pinching:
				if (event_pinch != null) {
					event_pinch(ref cur_pinch);
				}
				break;
			}
		}
	}

	/// <summary>
	/// データ更新
	/// </summary>
	private void clear_noupdate_touch_data()
	{
		for (int i = 0; i < a_touch_data.Length; i++) {
			if (a_touch_data[i].b_update != true) {
				a_touch_data[i].Reset();
			}
		}
	}

	#region tagDelegate
	/// <summary>
	/// タッチ開始処理のコールバックを追加する
	/// </summary>
	/// <param name="_callback">コールバック</param>
	public void AddCallbackEventTapDown(EventTapDown _callback)
	{
		// Null is ignored; otherwise the handler is chained, so adding the same handler twice
		// makes it run twice.
		if (_callback != null) {
			if (this.event_tapDown == null) {
				event_tapDown = _callback;
			}
			else {
				event_tapDown += _callback;
			}
		}
	}

	/// <summary>
	/// タッチ開始処理のコールバックを削除する
	/// </summary>
	/// <param name="_callback">コールバック</param>
	public void DelCallbackEventTapDown(EventTapDown _callback)
	{
		if (_callback != null) {
			if (this.event_tapDown != null) {
				// Removes the last added instance of the handler; when none remain the field
				// becomes null and the event is skipped.
				event_tapDown -= _callback;
			}
		}
	}

	/// <summary>
	/// タッチ情報終了処理のコールバックを追加する
	/// </summary>
	/// <param name="_callback">コールバック</param>
	public void AddCallbackEventTapUp(EventTapUp _callback)
	{
		// Same add pattern as the TapDown callbacks.
		if (_callback != null) {
			if (this.event_tapUp == null) {
				event_tapUp = _callback;
			}
			else {
				event_tapUp += _callback;
			}
		}
	}

	/// <summary>
	/// タッチ情報終了処理のコールバックを削除する
	/// </summary>
	/// <param name="_callback">コールバック</param>
	public void DelCallbackEventTapUp(EventTapUp _callback)
	{
		// Same remove pattern as the TapDown callbacks.
		if (_callback != null) {
			if (this.event_tapUp != null) {
				event_tapUp -= _callback;
			}
		}
	}

	/// <summary>
	/// タッチ情報移動処理のコールバックを追加する
	/// </summary>
	/// <param name="_callback">コールバック</param>
	public void AddCallbackEventMove(EventMove _callback)
	{
		if (_callback != null) {
			if (this.event_move == null) {
				event_move = _callback;
			}
			else {
				event_move += _callback;
			}
		}
	}

	/// <summary>
	/// タッチ情報移動処理のコールバックを削除する
	/// </summary>
	/// <param name="_callback">コールバック</param>
	public void DelCallbackEventMove(EventMove _callback)
	{
		if (_callback != null) {
			if (this.event_move != null) {
				event_move -= _callback;
			}
		}
	}

	/// <summary>
	/// ピンチ処理のコールバックを追加する
	/// </summary>
	/// <param name="_callback">コールバック</param>
	public void AddCallbackEventPinch(EventPinch _callback)
	{
		// Pinch handlers receive cur_pinch by ref rather than event data.
		if (_callback != null) {
			if (this.event_pinch == null) {
				event_pinch = _callback;
			}
			else {
				event_pinch += _callback;
			}
		}
	}

	/// <summary>
	/// ピンチ処理のコールバックを削除する
	/// </summary>
	/// <param name="_callback">コールバック</param>
	public void DelCallbackEventPinch(EventPinch _callback)
	{
		if (_callback != null) {
			if (this.event_pinch != null) {
				event_pinch -= _callback;
			}
		}
	}
	#endregion
	#endregion
	#endregion
}
