using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;



/// <summary>
/// UIのスクロール
/// </summary>
public class UIScrollRect : ScrollRect {
	// ドラッグ中か
	public bool isDrag { get; private set; }
	// スクロールしたか
	public bool isScroll { get; private set; }
	// ドラッグ再開フラグ.
	private bool refresh_flg;

	//  操作制御を受けているか
	private bool is_enable = true;

	public bool isEnable {
		get { return is_enable; }
	}

	/// <summary>
	/// 更新.
	/// </summary>
	void Update () {
		//  スクロールしていない または ドラッグ中は慣性がないので処理しない
		if (!isScroll || isDrag) {
			return;
		}

		// スピードが停止したらスクロール終了.
		if (Mathf.Abs(velocity.y) <= 0.1f) {
			//  スクロール終了
			isScroll = false;
		}
	}

	/// <summary>
	/// スクロール開始.
	/// </summary>
	/// <param name="_event_data">Event data.</param>
	public override void OnBeginDrag(PointerEventData _event_data) {
		// ドラッグ再開フラグを降ろす.
		refresh_flg = false;
		// ドラッグ中状態.
		isDrag = true;
		// スクロール中状態.
		isScroll = true;

		base.OnBeginDrag(_event_data);
	}

	/// <summary>
	/// スクロール中.
	/// </summary>
	/// <param name="_eventData">Event data.</param>
	public override void OnDrag(PointerEventData _eventData) {
		// 有効チェック
		if(!enable_check()) {
			return;
		}

		// ドラッグ再開フラグが立ってたらドラッグ開始からやり直し.
		if (refresh_flg) {
			// Moving the press point to the current pointer makes the restarted drag begin where
			// the finger is now, with no jump from the original press.
			_eventData.pressPosition = _eventData.position;
			base.OnBeginDrag(_eventData);
			refresh_flg = false;
		}
		// ドラッグ処理.
		base.OnDrag(_eventData);
	}

	/// <summary>
	/// 有効チェック.
	/// </summary>
	private bool enable_check() {
		if(!isEnable){
			return false;
		}

		// ダイアログの生成チェック.
		if(SingletonMonoBehaviour<MessageBoxManager>.Instance.isAwake){
			return false;
		}

		return true;
	}

	/// <summary>
	/// スクロール終了.
	/// </summary>
	/// <param name="_event_data">Event data.</param>
	public override void OnEndDrag(PointerEventData _event_data) {
		// ドラッグ中状態フラグを降ろす.
		isDrag = false;
		base.OnEndDrag(_event_data);
		//  ドラッグ入力から、スクロール初速度を再計算
		if(_event_data.delta.y != 0) {
			float pow = Mathf.Sign(_event_data.delta.y);
			velocity = new Vector2(0f, Mathf.Abs(velocity.y) * pow);
		}
	}
	

	/// <summary>
	/// スクロール停止.
	/// </summary>
	public void Stop() {
		velocity = Vector3.zero;
	}

	/// <summary>
	/// ドラッグを後からつける場合.
	/// ※PointerDownをあとから登録した時などに.
	/// </summary>
	public void RefreshDrag () {
		refresh_flg = true;
	}

	public void SetEnable(bool _enable) {
		is_enable = _enable;
	}
}
