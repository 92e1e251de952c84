/*
 * Drives a vertical scroll bar thumb from an ItemReuseScroll and lets a drag on a touch area
 * scroll that list. In each Update, a drag is converted into a 0..1 position for SetPosition, and
 * the thumb is then placed from normalizedHeight, so both directions share one ratio. Optionally
 * the thumb length follows the share of the list that fits the view. Nothing updates while the bar
 * is disabled or hidden, or while a message box is open.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ItemReuseScrollBarComponent
/// </summary>
public class ItemReuseScrollBar : MonoBehaviour {
	[SerializeField]
	private RectTransform	rect_scrollbar		= null;

	[SerializeField]
	private RectTransform	touch_collider_object = null;

	[SerializeField]
	private ItemReuseScroll	item_scroll			= null;

	[SerializeField]
	private ScrollType		scroll_type			= ScrollType.Vertical;
	#region 可変のアイコン
	// アプリケーション終了判定
	private static bool is_quitting = false;

	// フリックユーティリティ
	private UIFlick			flick = null;

	[SerializeField]
	private bool			is_variable_icon = false;

	[SerializeField]
	private RectTransform	variable_size_icon = null;

	private Vector2 size_icon {
		get { return (null == variable_size_icon) ? Vector2.zero : variable_size_icon.sizeDelta; }
	}
	#endregion

	// 動作可能状態
	private bool				is_enable = false;
	public bool					isDrag {
		get { return flick != null ? flick.IsTouch() : false; }
	}

	// この操作中に有効状態かどうか
	public bool					isEnable {
		get { return is_enable; }
	}

	// スクロールできる範囲の長さ
	private Vector2	scroll_touch_size {
		get {
			if(null == touch_collider_object) {
				return Vector2.zero;
			}
			return touch_collider_object.sizeDelta - size_icon;
		}
	}

	#region Unity INVOKE
	public void Awake() {
		is_enable = true;
	}

	/// <summary>
	/// Waits for the UIManager singleton before creating the flick helper; until then isDrag is
	/// false and Update only follows the list.
	/// </summary>
	private IEnumerator Start()
	{
		if(null == touch_collider_object) {
			yield break;
		}
		while(!SingletonMonoBehaviour<UIManager>.IsEntity) {
			yield return null;
		}
		flick	= new UIFlick();
		flick.AddCasterObject(touch_collider_object.gameObject);
	}
	public void OnApplicationQuit() {
		is_quitting = true;
	}

	public void OnDestroy() {
		// is_quitting is static, so once quitting starts no instance unregisters its callbacks;
		// they are also left alone when UIManager is gone.
		if(is_quitting) {
			return;
		}
		if(!SingletonMonoBehaviour<UIManager>.IsEntity) {
			return;
		}
		if(flick != null) {
			flick.DelCallBack();
		}
	}

	/// <summary>
	/// Update 座標更新
	/// </summary>
	public void Update() {
		if((null == rect_scrollbar) || (null == item_scroll)) {
			return;
		}
		if(!enable_check()) {
			return;
		}

		// 変化するオブジェクトのサイズ更新
		if(is_variable_icon) {
			update_variable_icon();
		}

		if(flick != null && flick.IsTouch()) {
			Vector2 screen_pos		= flick.GetCurrentPos();
			Vector3 local_pos		= touch_collider_object.InverseTransformPoint(screen_pos);
			// Touch height is measured from the bottom of the track and then inverted so the top
			// gives 0. Example: track 400 with no thumb and local y 100 give (100 + 200) / 400 =
			// 0.75, which becomes 0.25.
			float	height_pos		= local_pos.y + scroll_touch_size.y * 0.5f;
			float	height_pos_ratio= (height_pos) / scroll_touch_size.y;
			height_pos_ratio		= 1f - height_pos_ratio;
			item_scroll.SetPosition(height_pos_ratio);
		}
		if(null != item_scroll) {
			update_scroll_bar_item_scroll();
		}
	}
	#endregion
	// 入力を受け付けられる状態かどうか
	private bool enable_check() {
		if(!isEnable) {
			return false;
		}
		if(!rect_scrollbar.gameObject.activeInHierarchy) {
			return false;
		}
		if(SingletonMonoBehaviour<MessageBoxManager>.Instance.isAwake) {
			return false;
		}
		return true;
	}

	// アイテムスクロールに合わせてスクロールバーの動作
	private void update_scroll_bar_item_scroll() {
		if((null == rect_scrollbar) || (null == item_scroll)) {
			return;
		}
		float	_height = item_scroll.normalizedHeight;
		Vector2 _set_pos = rect_scrollbar.anchoredPosition;
		switch(scroll_type) {
		case ScrollType.Vertical:
			// The thumb centre moves from the top, half the track minus half the thumb, down over
			// the track minus the thumb; e.g. track 400 and thumb 50 go from 175 at 0 to -175 at
			// 1.
			_set_pos.y = touch_collider_object.sizeDelta.y * 0.5f - size_icon.y * 0.5f - (touch_collider_object.sizeDelta.y - size_icon.y) * _height;
			break;
		}
		rect_scrollbar.anchoredPosition = _set_pos;
	}

	// 可変するアイコンサイズ更新
	private void update_variable_icon() {
		Vector2	_current_size = variable_size_icon.sizeDelta;
		if(null != item_scroll) {
			float _max_value = 0f;
			switch(scroll_type) {
			case ScrollType.Vertical:
				// Thumb length is the view's share of the scrollable excess, capped at the full
				// track; e.g. view 400, excess 1600 and track 400 give 100.
				_max_value = Mathf.Clamp((float)item_scroll.scrollViewHeight / item_scroll.maxScrollableHeight, 0f, 1f);
				_current_size.y = _max_value * touch_collider_object.sizeDelta.y;
				break;
			}
		}
		variable_size_icon.sizeDelta = _current_size;
	}
	public void SetVisible(bool _visible) {
		if(rect_scrollbar.gameObject.activeSelf != _visible) {
			rect_scrollbar.gameObject.SetActive(_visible);
		}
	}
	public void SetEnable(bool _enable) {
		is_enable = _enable;
	}

	// アタッチされているアイテムスクロールを後から持つことは可能らしい
	public void AttachItemScroll(ItemReuseScroll _item_scroll) {
		item_scroll = _item_scroll;
	}

	public enum ScrollType {
		Vertical,
	}
}
