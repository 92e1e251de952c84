/*
 * Scrolls a long data list along one axis while showing it with a small fixed pool of layout
 * elements, giving each element a new data index as it leaves one end of the view. ScrollFlicker
 * supplies a per-frame drag delta that LateUpdate trims and applies to the content RectTransform.
 * scroll_item_update then moves pooled elements between the ends and raises the registered events.
 * SetDataSize must run before Refresh or ForceDataSelect, because they read max_data,
 * active_objects_count and the total length it computes. set_to_buttom pins the view to the end
 * one frame later, and input is ignored while it is pending.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 効率の良いオブジェクトの再利用スクロール
/// </summary>
public class ItemReuseScroll : MonoBehaviour {

	#region inspecter
	// フリック操作を行うコンポーネント
	[SerializeField]
	private ScrollFlicker	flicker			= null;

	// スクロールで移動を行っていくリストをアタッチ
	[SerializeField]
	private RectTransform	scroll_rect		= null;

	// スクロールで表示する高さを指定 水平ならば幅
	[SerializeField]
	private float			scroll_view_height = 0f;

	// リストの方向
	[SerializeField]
	private Direction		scroll_direction = Direction.Vertical;

	// リストの数
	[SerializeField]
	private int				max_data = 1;

	// リストへ登録をするリストオブジェクト
	[SerializeField]
	private List<LayoutElement>	item_objects = new List<LayoutElement>();
	#endregion

	// 表示しているアイテムの選択クラス群
	private List<ItemObject> 	list_item_object = new List<ItemObject>();

	// スクロール更新イベント
	private OnScrollUsedEvent	item_update_event;
	/// <summary>
	/// Receives the data index and the element's position in item_objects, for listeners that track
	/// pooled elements by index rather than by name.
	/// </summary>
	private OnScrollUpdateEventIndex	item_update_event_index;

	// 全体の隙間のサイズ
	private float	padding_size = 0f;

	// アイテムの横幅
	private float	item_size = 0f;

	// これまでに移動した距離
	private float	elapsed_move_position = 0f;

	// 全体のスクロールのサイズ
	private float	scroll_list_total_height = 0f;

	// 現在のサイズ配列にした時に何ポイント目か
	private int		item_number = 0;

	// 一個あたりの隙間のサイズ
	public float	itemSpacing { get; private set; }

	// 0.0 ～ 1.0の割合で現在の高さを出す
	public float	normalizedHeight {
		get {
			// Offsets are sign-adjusted for the direction and negative ones count as zero, then the
			// ratio is clamped to 0..1. When maxScrollableHeight is zero the reciprocal is zero too,
			// so this stays at 0 for lists that fit the view.
			float _height = Mathf.Max(calc_direction_value(elapsed_move_position), 0);
			return Mathf.Clamp(_height * reciprocal_max_height, 0, 1);
		}
	}

	// 一番最初の一個を0とした現在の高さの割合
	public float	currentHeight {
		get { return elapsed_move_position; }
	}

	// スクロールが入力で動かしている状態かどうか
	public bool		isScrollMove {
		get	{ return flicker.isMove; }
	}

	// スクロール表示の高さ 水平なら横幅
	public float	scrollViewHeight {
		get { return scroll_view_height; }
	}
	// スクロールで動かしていい最大の高さ 余り分
	public float	maxScrollableHeight {
		get {
			float	_result = scroll_list_total_height - scroll_view_height;
			// Clamping with the raw difference as the upper bound returns 0 when the list is
			// shorter than the view; e.g. a total of 300 with a view of 400 gives -100, which is
			// clamped to 0.
			return Mathf.Clamp(_result, 0, _result);
		}
	}
	// スクロールで動かしていい高さが存在するか
	public bool		isEnableScrollableMoveHeight {
		get { return scroll_list_total_height > scroll_view_height; }
	}

	// スクロール可能かどうか
	private bool	is_enable_move = true;

	// 底への移動コルーチン実行中
	private bool	is_awake_coroutin = false;

	// 有効状態のアクティブ状態にしているオブジェクトの数
	private int		active_objects_count = 0;

	// 常時更新用の逆数
	private float	reciprocal_max_height = 0;

	// 効果音再生のフラグ
	private bool	is_enable_play_se = true;

	// アタッチされているアイテムゲームオブジェクトの配列
	public GameObject[]	arrayItemObjects {
		get {
			// Builds a new array on every read, in inspector order, so entry i is the object whose
			// ItemObject.arrayIndex is i.
			List<GameObject>	_list = new List<GameObject>();
			foreach(LayoutElement _element in item_objects) {
				_list.Add(_element.gameObject);
			}
			return _list.ToArray();
		}
	}

	// スクロール表示の半分の高さ
	private float	scroll_view_harf_height {
		get { return scroll_view_height * 0.5f;	}
	}

	#region Unity Function
	// 初期化
	private void Awake() {
		// Without a content rect or a layout group on this object, initialisation stops early and
		// the pool stays empty.
		if(null == scroll_rect) {
			return;
		}
		HorizontalOrVerticalLayoutGroup	_group = transform.GetComponent<HorizontalOrVerticalLayoutGroup>();
		if(null == _group) {
			return;
		}
		// Spacing and leading padding come from the layout group, so the recycling offsets match
		// where the group places the elements.
		itemSpacing = _group.spacing;

		// 上限のサイズを出す
		switch(scroll_direction) {
		case Direction.Vertical:
			padding_size = _group.padding.top;
			break;
		case Direction.Horizontal:
			padding_size = _group.padding.left;
			break;
		}
		for(int _i=0; _i<item_objects.Count; _i++) {
			LayoutElement	_element = item_objects[_i];
			// Each element is moved under the content rect in inspector order, and its inspector
			// index is kept in ItemObject so index events stay stable after reordering.
			_element.transform.SetParent(scroll_rect.transform);
			_element.transform.SetAsLastSibling();
			list_item_object.Add(new ItemObject(item_objects[_i], _i));
		}

		// Every data row is measured with the first element's preferred size; SetDataSize and
		// ForceDataSelect multiply this single size by row counts.
		item_size = get_direction_prefeerd(item_objects[0]);

		active_objects_count = item_objects.Count;
	}
	// 再有効化時に中断された底への移動を再開
	private void OnEnable() {
		// Coroutines stop when the object is deactivated, so a bottom move interrupted that way
		// leaves is_awake_coroutin set and is restarted here.
		if(is_awake_coroutin) {
			StartCoroutine(set_to_buttom());
		}
	}
	// 更新
	private void LateUpdate() {
		if(null == scroll_rect) {
			return;
		}
		// While a bottom move is pending, input is ignored so it cannot disturb the offset the
		// coroutine is about to write.
		if(is_awake_coroutin) {
			return;
		}
		if(!is_enable_move) {
			return;
		}
		// フリック入力の値
		float	_direction_value = get_direction_value(flicker.moveDeltaPos);
		// A zero delta means no drag and no remaining inertia, so nothing moves or recycles.
		if(_direction_value == 0f) {
			return;
		}

		// The step is trimmed so elapsed_move_position stays within 0..maxScrollableHeight when
		// vertical or -maxScrollableHeight..0 when horizontal. Example: offset 90, delta 20 and
		// max 100 give 110, so the delta becomes 20 + (100 - 110) = 10 and the offset ends at 100.
		float	_elapsed_height = elapsed_move_position + _direction_value;
		switch(scroll_direction) {
		case Direction.Vertical:
			if(_elapsed_height < 0) {
				_direction_value -= _elapsed_height;
			}
			if(_elapsed_height >= maxScrollableHeight) {
				_direction_value += maxScrollableHeight - _elapsed_height;
			}
			break;
		case Direction.Horizontal:
			if(_elapsed_height > 0) {
				_direction_value -= _elapsed_height;
			}
			if(_elapsed_height <= -maxScrollableHeight) {
				_direction_value += -maxScrollableHeight - _elapsed_height;
			}
			break;
		}
		// The logical offset and the content position move by the same trimmed amount; recycling
		// later shifts the position but never this offset.
		elapsed_move_position += _direction_value;

		Vector2	_pos = add_direction_value(scroll_rect.anchoredPosition, _direction_value);
		scroll_rect.anchoredPosition = _pos;

		// アイテムのオブジェクトを再利用データ化
		scroll_item_update();
	}
	#endregion
	// ポジションが前後に移動した時にアイテムを再利用
	private void scroll_item_update() {
		// リストの総数より再利用時にマイナスが出たらおかしいので無限ループ防止用
		int	_loop_counter = 0;
		// Loops because a fast flick or SetPosition can pass several elements in one frame, and
		// each pass swaps one element and rechecks. Forward swaps stop at data index 0, and
		// backward swaps stop once the last pooled element shows data max_data - 1. The 50000 cap
		// ends the loop if a check keeps succeeding.
		while(true) {
			// スクロール移動の前方移動
			if(check_item_update(ScrollState.MoveBefore)) {
				if(item_number > 0) {
					translate_item(ScrollState.MoveBefore);
				} else {
					break;
				}
			// スクロール移動の後ろ移動
			} else if(check_item_update(ScrollState.MoveNext)) {
				// Example: with 6 pooled elements, item_number 13 and max_data 20, the last
				// element shows 18, which is below 19, so one more backward swap is allowed.
				if((item_number + (list_item_object.Count - 1))  < (max_data-1)) {
					translate_item(ScrollState.MoveNext);
				} else {
					break;
				}
			} else {
				break;
			}
			_loop_counter++;
			if(_loop_counter >= 50000) {
				break;
			}
		}
	}
	// 前後移動、どちらの必要があるか
	private bool check_item_update(ScrollState _state) {
		// reset places the content at half the view length, so these thresholds are measured from
		// that rest position. Vertical example with view 400, padding 0, item 100 and spacing 10:
		// a position above 310 means the first element has fully passed the leading edge, and one
		// below 200 means space has opened before it.
		switch(_state) {
		// 前方にスクロールして戻る
		case ScrollState.MoveBefore:
			switch(scroll_direction) {
			case Direction.Vertical:	// 上側に戻る
				return get_direction_value(scroll_rect.anchoredPosition) < (scroll_view_harf_height + padding_size);
			case Direction.Horizontal:	// 右側に戻る
				return get_direction_value(scroll_rect.anchoredPosition) > -(scroll_view_harf_height - padding_size);
			}
			break;
		// 後方にスクロールして戻る
		case ScrollState.MoveNext:
			switch(scroll_direction) {
			case Direction.Vertical:	// 下側に荷物移動
				return get_direction_value(scroll_rect.anchoredPosition) > (scroll_view_harf_height + padding_size + item_size + itemSpacing);
			case Direction.Horizontal:	// 左側に荷物移動
				return get_direction_value(scroll_rect.anchoredPosition) < -(scroll_view_harf_height + padding_size + item_size + itemSpacing);
			}
			break;
		}
		return false;
	}

	// 方向の指定に対して帰ってくる値
	private float get_direction_value(Vector2 _value) {
		switch(scroll_direction) {
		case Direction.Vertical:
			return _value.y;
		case Direction.Horizontal:
			return _value.x;
		}
		return 0f;
	}
	// リストのアイテムオブジェクトをスワップして移動
	private void translate_item(ScrollState _state) {
		Vector2	_pos = Vector2.zero;
		float	_item_size = 0;
		float	_move_size = 0;
		switch(_state) {
		case ScrollState.MoveBefore:
			// The last pooled element moves to the front of both the list and the sibling order,
			// and takes data index item_number after the decrement.
			ItemObject	_before = list_item_object[list_item_object.Count-1];
			_item_size = get_direction_prefeerd(_before.layoutElement);
			list_item_object.RemoveAt(list_item_object.Count-1);
			list_item_object.Insert(0, _before);
			_before.layoutElement.transform.SetAsFirstSibling();

			// イベント呼び出し
			item_number--;
			if(item_update_event != null) {
				item_update_event(item_number, _before.layoutElement.gameObject.name);
			}
			if(item_update_event_index != null) {
				item_update_event_index(item_number, _before.arrayIndex);
			}

			_pos = scroll_rect.anchoredPosition;
			// The layout group now places one more element before the old first one, so the
			// content shifts by that element's size plus spacing to keep the visible rows still;
			// e.g. size 100 and spacing 10 move a vertical list from 150 to 260.
			_move_size = get_direction_prefeerd(_before.layoutElement) + itemSpacing;
			if(scroll_direction == Direction.Horizontal) {
				_move_size *= -1;
			}
			_pos = add_direction_value(_pos, _move_size);
			scroll_rect.anchoredPosition = _pos;
			break;
		case ScrollState.MoveNext:
			// The first pooled element goes to the end and shows data index item_number + Count -
			// 1, which is the last slot after the increment.
			ItemObject	_next = list_item_object[0];
			list_item_object.RemoveAt(0);
			list_item_object.Add(_next);
			_next.layoutElement.transform.SetAsLastSibling();
			_item_size = get_direction_prefeerd(_next.layoutElement);

			// イベント呼び出し
			item_number++;
			if(item_update_event != null) {
				item_update_event(item_number + (list_item_object.Count-1), _next.layoutElement.gameObject.name);
			}
			if(item_update_event_index != null) {
				item_update_event_index(item_number + (list_item_object.Count-1), _next.arrayIndex);
			}

			_pos = scroll_rect.anchoredPosition;
			float	_now_size = get_direction_prefeerd(_next.layoutElement);
			// _item_size and _now_size are read from the same element, so this reduces to -(size +
			// spacing); e.g. size 100 and spacing 10 move a vertical list from 320 back to 210.
			_move_size = -(_item_size - _now_size + (_now_size + itemSpacing));
			if(scroll_direction == Direction.Horizontal) {
				_move_size *= -1;
			}
			_pos = add_direction_value(_pos, _move_size);
			scroll_rect.anchoredPosition = _pos;
			break;
		default:
			return;
		}

		// Plays once per swap; SetPosition turns this off around its own recycling.
		play_se_scroll();
	}

	// レイアウトエレメントでの方向による preferedの値を返却
	private float get_direction_prefeerd(LayoutElement _element) {
		switch(scroll_direction) {
		case Direction.Vertical:
			return _element.preferredHeight;
		case Direction.Horizontal:
			return _element.preferredWidth;
		}
		return 0;
	}

	// 指示された方向によってベクトルを足し、返却
	private Vector2 add_direction_value(Vector2 _base, float _add_value) {
		switch(scroll_direction) {
		case Direction.Vertical:
			_base.y	+= _add_value;
			return _base;
		case Direction.Horizontal:
			_base.x += _add_value;
			return _base;
		}
		return Vector2.zero;
	}

	// 各データのスクロール更新イベント登録
	public void RegisterEvent(OnScrollUsedEvent _used_event) {
		item_update_event = _used_event;
	}

	public void RegisterEvent(OnScrollUpdateEventIndex _item_update_event_index) {
		item_update_event_index = _item_update_event_index;
	}

	// 外部からスクロールの総数セッティング
	public void SetDataSize(int _size) {
		max_data = _size;

		// Pooled elements beyond the data count are hidden, so active_objects_count ends as the
		// smaller of the pool size and the data count.
		active_objects_count = 0;
		for(int _i=0; _i<list_item_object.Count; _i++) {
			if(_i >= max_data) {
				list_item_object[_i].layoutElement.gameObject.SetActive(false);
			} else {
				list_item_object[_i].layoutElement.gameObject.SetActive(true);
				active_objects_count++;
			}
		}

		// Example: item 100, spacing 10, padding 5 and 20 rows give 2000 + 190 + 5 = 2195. With
		// size 0 the spacing term is negative, so the total drops below zero whenever spacing
		// exceeds padding, and Refresh and ForceDataSelect read that as an empty list.
		float	_total_height = item_size * _size + ((_size - 1) * itemSpacing) + padding_size;
		scroll_list_total_height = _total_height;
		// Cached so normalizedHeight multiplies instead of dividing on every read; it stays 0 when
		// nothing can scroll, which keeps that ratio at 0.
		reciprocal_max_height = (scroll_list_total_height != 0 && maxScrollableHeight != 0) ? (1f / maxScrollableHeight) : 0f;
		// When the list fits the view, any earlier offset is discarded.
		if(!isEnableScrollableMoveHeight) {
			// リセット
			reset();
		}
	}

	// スクロール位置を先頭に戻す
	private void reset() {
		// Stopping inertia first keeps the next LateUpdate from carrying the old flick past the
		// reset.
		flicker.ResetInertial();
		// The rest position is half the view length along the axis, negated for horizontal lists.
		Vector2	_pos = add_direction_value(Vector2.zero, calc_direction_value(scroll_view_harf_height));
		scroll_rect.anchoredPosition = _pos;
		elapsed_move_position = 0f;
	}

	// 方向によって符号を合わせた値を返却
	private float calc_direction_value(float _value) {
		if(scroll_direction == Direction.Horizontal) {
			_value *= -1;
		}
		return _value;
	}

	// 再読み込み 今見えてるリストを再更新
	public void Refresh() {
		bool	_is_force_bottom_move = false;

		// 新しく外部データでデータ数を変えて末尾に到達していて分量が変わった時、見えているオブジェクトを更新する為
		float	_total_prefeerd = get_direction_prefferd_total();
		if(scroll_list_total_height < 0f) {
			// リストの要素が何もなかった場合リセット
			item_number = 0;
			reset();
		} else if((item_number + active_objects_count) > max_data) {
			// 外部データによってデータ数が減った場合
			int _reduce_data = active_objects_count - (max_data - item_number);
			item_number -= _reduce_data;
			_is_force_bottom_move = true;
		} else if((item_number + active_objects_count) == max_data && _total_prefeerd > scroll_view_height)	// データが末尾なのにデータ総数が増えた時
		{
			// Only a view already at or past the end follows the end after the list grows; a view
			// further up keeps its place.
			if(maxScrollableHeight <= calc_direction_value(elapsed_move_position)) {
				_is_force_bottom_move = true;
			}
		}

		// リストアイテムの更新通知
		for(int _i=0; _i<list_item_object.Count; _i++) {
			// Each visible slot i is rebound to data index item_number + i, stopping at the last
			// data index so hidden elements get no event.
			if((_i + item_number) >= max_data) {
				break;
			}
			if(item_update_event != null) {
				item_update_event(_i + item_number, list_item_object[_i].layoutElement.gameObject.name);
			}
			if(item_update_event_index != null) {
				item_update_event_index(_i + item_number, list_item_object[_i].arrayIndex);
			}
		}

		// The coroutine is only started on an active object, because Unity cannot run a coroutine
		// on an inactive one.
		if(_is_force_bottom_move && gameObject.activeInHierarchy) {
			StartCoroutine(set_to_buttom());
		}
	}

	// 外部から選択肢を指定する
	public void ForceDataSelect(int _data_num) {
		bool	_is_anser_check = false;
		// 外部スクロールオブジェクト破壊時は必ず先頭に
		if(scroll_list_total_height < 0f) {
			_data_num = 0;
			_is_anser_check = false;
		}
		// データ数外の場合
		else if((_data_num + active_objects_count) > max_data) {
			// Example: start 18, 6 active and max_data 20 give 24 > 20, so the start becomes 14
			// and the last row lands in the last slot. If the pool overfills the view, the view
			// then moves to the bottom.
			_data_num -= (_data_num + active_objects_count) - max_data;
			float	_total_height = get_direction_prefferd_total();
			if(_total_height > scroll_view_height) {
				_is_anser_check = true;
			}
		}

		// Negative starts and starts past the data end, including any start when max_data is 0,
		// change nothing.
		if(_data_num < 0 || _data_num >= max_data) {
			return;
		}
		item_number = _data_num;
		reset();

		// 選択位置までの移動距離
		elapsed_move_position = item_number * (item_size + itemSpacing);

		// リストアイテムの更新通知
		for(int _i=0; _i<list_item_object.Count; _i++) {
			if((_i + item_number) >= max_data) {
				break;
			}
			if(item_update_event != null) {
				item_update_event(_i + item_number, list_item_object[_i].layoutElement.gameObject.name);
			}
			if(item_update_event_index != null) {
				item_update_event_index(_i + item_number, list_item_object[_i].arrayIndex);
			}
		}

		if(_is_anser_check && gameObject.activeInHierarchy) {
			StartCoroutine(set_to_buttom());
		}
	}

	// 全部底にスクロールさせる＝前回スクロールしていた場所を記憶しておく
	private IEnumerator set_to_buttom() {
		if(null == scroll_rect) {
			yield break;
		}
		is_awake_coroutin = true;
		// Waits one frame before reading sizes and writing the position, while is_awake_coroutin
		// keeps LateUpdate from moving the content.
		yield return null;
		float	_elapsed_bottom = calc_direction_value(maxScrollableHeight);
		elapsed_move_position = _elapsed_bottom;

		float	_total_prefeerd = get_direction_prefferd_total();
		float	_delta_view_size = _total_prefeerd - scroll_view_height;
		// The content goes to the rest position plus the amount by which the active pool overruns
		// the view; e.g. view 400 and a pool total of 660 give 200 + 260 = 460 vertically.
		Vector2	_anchord_pos = add_direction_value(Vector2.zero, calc_direction_value(scroll_view_harf_height + _delta_view_size));
		scroll_rect.anchoredPosition = _anchord_pos;
		is_awake_coroutin = false;
	}

	// リスト全体の表示範囲オブジェクトのトータルを返却
	private float get_direction_prefferd_total() {
		float	_total_size = 0;
		// Only the first active elements in inspector order are summed, with one spacing between
		// each; e.g. three of 100 with spacing 10 give 320. A null element adds no size but still
		// counts toward the gaps.
		int		_element_count = item_objects.Count;
		if(_element_count > active_objects_count) {
			_element_count = active_objects_count;
		}
		for(int _i=0; _i<_element_count; _i++) {
			LayoutElement	_element = item_objects[_i];
			if(null == _element) {
				continue;
			}
			_total_size += get_direction_prefeerd(_element);
		}
		if(_element_count > 0) {
			_total_size += (_element_count - 1) * itemSpacing;
		}
		return _total_size;
	}

	// スクロールの動きを止める
	public void StopScroll() {
		flicker.ResetInertial();
	}

	// スクロールの効果音再生
	private void play_se_scroll() {
		if(!is_enable_play_se) {
			return;
		}
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_SCROLL);
	}

	// 強制スクロールさせる
	public void SetPosition(float _normalize_position) {
		StopScroll();
		_normalize_position		= Mathf.Clamp(_normalize_position, 0f, 1f);
		// Example: maxScrollableHeight 1000, position 0.25 and offset 100 give a target of 250 and
		// a shift of 150, which is applied to both the content and the offset.
		float	_elapsed_bottom	= calc_direction_value(maxScrollableHeight * _normalize_position);

		float	_delta_bottom	= _elapsed_bottom - elapsed_move_position;
		scroll_rect.anchoredPosition += add_direction_value(Vector2.zero, _delta_bottom);
		elapsed_move_position += _delta_bottom;

		// アイテムのオブジェクトを再利用データ化
		is_enable_play_se = false;
		scroll_item_update();
		is_enable_play_se = true;
	}

	// 外部からスクロール可能かをセット
	public void SetEnableMove(bool _is_enable) {
		is_enable_move = _is_enable;
	}

	// アイテムのオブジェクト格納クラス
	private struct ItemObject {
		/// <summary>
		/// arrayIndex is the element's index in item_objects and stays the same when the element is
		/// recycled.
		/// </summary>
		public LayoutElement	layoutElement { get; private set; }
		public int				arrayIndex { get; private set; }

		public ItemObject(LayoutElement _element, int _index) : this() {
			layoutElement = _element;
			arrayIndex = _index;
		}
	}

	// スクロールで発生できる状態
	private enum ScrollState {
		MoveBefore,
		MoveNext
	}

	/// <summary>
	/// Vertical lists use y and offsets that grow positive; horizontal lists use x and offsets that
	/// grow negative.
	/// </summary>
	public enum Direction {
		Vertical,
		Horizontal
	}
}
