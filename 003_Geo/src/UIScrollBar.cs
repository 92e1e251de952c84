/*
 * Links a scrollbar thumb with a scrolled RectTransform in both directions. Awake finds the
 * "IconTouch" bar, whose first child is the thumb image, and the "base" track, and Start registers
 * the bar with a UIFlick to receive drags. Each Update stops when references are missing, the
 * component is disabled or a message box is up. It can first resize the thumb, then picks one
 * mode. With an ItemUsedScroll attached, the thumb follows the list only. Otherwise a drag moves
 * the thumb and the content follows it, and with no drag the thumb follows the content.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UIスクロールバーコンポーネント
/// </summary>
public class UIScrollBar : MonoBehaviour {
	/// <summary>
	/// スクロールタイプ
	/// </summary>
	public enum ScrollType {
		Horizontal,
		Vertical,
	}

	private const string str_scrollbar			= "IconTouch";	// スクロールバー子オブジェクト用文字列
	private const string str_scrollbar_base		= "base";		// スクロールバー背景子オブジェクト用文字列

	private RectTransform rect_scrollbar;			// スクロールバー自身
	private RectTransform rect_scrollbase;			// スクロールバー背景
	[SerializeField]
	private RectTransform rect_target;				// スクロール対象
	[SerializeField]
	private RectTransform rect_mask;				// マスク
	[SerializeField]
	private ItemUsedScroll item_scroll;				// 所持アイテム用リストスクロールクラス
	[SerializeField]
	private ScrollType scroll_type = ScrollType.Vertical;	// スクロールタイプ
	[SerializeField]
	private bool variable_icon;						// アイコンのサイズが可変か

	private GameObject gobj_bar;					// バーのスクロールを受け取るオブジェクト
	private RectTransform size_scrollbar_icon;		// スクロールバー画像
	private Vector2 size_icon { get { return size_scrollbar_icon.sizeDelta; } }	//  アイコンのサイズ

	private UIFlick flick;							// スクロールバーをドラッグを受けるオブジェクト
	/// <summary>
	/// flick is created in Start, so this property depends on Start having run.
	/// </summary>
	public bool isDrag { get { return flick.IsTouch(); } }							//  スクロールバー上でドラッグ中か
	private bool is_enable;							// コンポーネントが有効化されているか
	public bool isEnable { get { return is_enable; } }								//  コンポーネントが有効化されているか

	/// <summary>
	/// The flag is static, so one quit signal makes every instance skip flick cleanup in OnDestroy.
	/// </summary>
	private static bool is_quitting = false;

	//  スクロール対象部分のサイズ
	public Vector2 scrollMaskSize { get { return rect_mask.sizeDelta; } }

	/// <summary>
	/// 初期化.
	/// </summary>
	public void Awake() {
		// スクロールバーを取得
		gobj_bar = transform.Find(str_scrollbar).gameObject;
		if(null == gobj_bar) {
			Debug.LogError("Don't Find! scroll bar. : " + name);
		}
		rect_scrollbar = gobj_bar.GetComponent<RectTransform>();

		// スクロールバー画像を取得
		Transform trans_icon = rect_scrollbar.GetChild(0);
		if(null == trans_icon) {
			Debug.LogError("Don't Find! scroll bar icon. : " + name);
		}
		size_scrollbar_icon = trans_icon.GetComponent<RectTransform>();

		// スクロールバー背景を取得
		var gobj_base = transform.Find(str_scrollbar_base).gameObject;
		if(null == gobj_base) {
			Debug.LogError("Don't Find! scroll base. : " + name);
		}
		rect_scrollbase = gobj_base.GetComponent<RectTransform>();

		// Update does nothing until this is set. SetEnable can clear it later.
		is_enable = true;
	}

	public void Start() {
		flick = new UIFlick();
		flick.AddCasterObject(gobj_bar);
	}

	//  終了シグナルを検知
	public void OnApplicationQuit() {
		is_quitting = true;
	}

	/// <summary>
	/// 破棄.
	/// </summary>
	public void OnDestroy() {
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

	public void Update() {
		if(null == rect_scrollbar
			|| null == rect_scrollbase
			|| null == rect_target
			|| null == rect_mask) {
			return;
		}
		// 有効チェック
		if(!enable_check()) {
			return;
		}

		// 可変にするアイコンの更新処理
		if(variable_icon) {
			// Resizing happens before positioning, so this frame's thumb placement uses the new
			// size.
			update_variable_icon();
		}

		// スクロールバーをリストの位置から更新
		if(null != item_scroll) {
			// リストスクローラーからスクロールバーAnchorを設定
			update_scroll_bar_item_scroll(); 
			// In list-driven mode the content is never moved from here, and drags on the bar are
			// not applied.
			return;
		}

		//  スクロールバーを掴んでいる
		if(flick.IsTouch()) {
			// フリッククラスからスクロールバーのワールド位置を更新
			MoveScrollBar(flick.GetDeltaPos());
			return;
		}
		//  バーの状態からスクロールバーの向きを更新
		update_scroll_bar();
	}

	/// <summary>
	/// 有効チェック.
	/// </summary>
	private bool enable_check() {
		if(!isEnable){
			return false;
		}

		// スクロールバーがOFFになっている
		if(!gobj_bar.activeInHierarchy) {
			return false;
		}

		// ダイアログの生成チェック.
		if(SingletonMonoBehaviour<MessageBoxManager>.Instance.isAwake){
			return false;
		}

		return true;
	}

	/// <summary>
	/// スクロールバー移動
	/// </summary>
	public void MoveScrollBar(Vector2 _delta_pos) {
		// 座標、サイズを基礎をクランプ基礎計算.
		Vector2 size_base = rect_scrollbase.sizeDelta * 0.5f;
		Vector2 size_icon = this.size_icon * 0.5f;

		//  スクロールバーの位置(ローカル)を移動
		Vector2 pos_icon = rect_scrollbar.anchoredPosition;
		switch (scroll_type)
		{
		case ScrollType.Horizontal:
		{
			// The thumb centre stays within the track's half-length minus the thumb's half-length.
			// With a 400 track and a 100 thumb, the limit is ±150.
			float clamp_x = (size_base.x - size_icon.x);
			pos_icon.x += _delta_pos.x;
			pos_icon.x = Mathf.Clamp(pos_icon.x, -clamp_x, clamp_x);
			break;
		}
		case ScrollType.Vertical:
		{
			float clamp_y = (size_base.y - size_icon.y);
			pos_icon.y += _delta_pos.y;
			pos_icon.y = Mathf.Clamp(pos_icon.y, -clamp_y, clamp_y);
			break;
		}
		}
		// バーの位置から、移動先のスクロールバーの進行度を計算
		rect_scrollbar.anchoredPosition = pos_icon;

		float work = 0f;
		switch (scroll_type) {
		case ScrollType.Horizontal:
		{
			work = Mathf.Abs(rect_scrollbar.anchoredPosition.x - (size_base.x - size_icon.x)) / (rect_scrollbase.sizeDelta.x - this.size_icon.x);
			break;
		}
		case ScrollType.Vertical:
		{
			// Progress is 0 at the top or right limit and 1 at the opposite one. With the numbers
			// above it is |pos - 150| / 300, so pos -150 gives 1.
			work = Mathf.Abs(rect_scrollbar.anchoredPosition.y - size_base.y + size_icon.y) / (rect_scrollbase.sizeDelta.y - this.size_icon.y);
			break;
		}
		}
		work = Mathf.Clamp01(work);
		//  バーの移動から、対象を移動させる.
		Vector2 pos_scroll = rect_target.anchoredPosition;
		switch (scroll_type) {
		case ScrollType.Horizontal: {
			pos_scroll.x = (rect_target.sizeDelta.x - rect_mask.sizeDelta.x) * work;
			break;
		}
		case ScrollType.Vertical: {
			// The content moves from 0 to its overflow past the mask. A 1000 content in a 400 mask
			// moves from 0 to 600.
			pos_scroll.y = (rect_target.sizeDelta.y - rect_mask.sizeDelta.y) * work;
			break;
		}
		}
		rect_target.anchoredPosition = pos_scroll;
	}

	/// <summary>
	/// スクロールバーのUpdate処理
	/// </summary>
	private void update_scroll_bar() {
		// 移動量.
		float work = 0;

		// マスク比率からスクロールバーの進行を計算する。
		switch(scroll_type) {
		case ScrollType.Horizontal: {
			work = (rect_target.anchoredPosition.x / Mathf.Abs(rect_target.sizeDelta.x - rect_mask.sizeDelta.x));
			break;
		}
		case ScrollType.Vertical: {
			// This is the inverse of MoveScrollBar. Content y 300 with a 600 overflow gives 0.5.
			work = (rect_target.anchoredPosition.y / Mathf.Abs(rect_target.sizeDelta.y - rect_mask.sizeDelta.y));
			break;
		}
		default: {
			break;
		}
		}
		// クランプ.
		work = Mathf.Clamp01(work);

		// 進行されたスクロールバーのAnchor位置を設定.
		Vector2 pos_bar = rect_scrollbar.anchoredPosition;
		switch(scroll_type) {
		case ScrollType.Horizontal: {
			pos_bar.x
			= rect_scrollbase.sizeDelta.x * 0.5f						//  スクロールバータッチ領域の中央に移動
			+ -size_icon.x * 0.5f										//  アイコンの表示エリアは中央固定
			- (rect_scrollbase.sizeDelta.x - size_icon.x) * work;		//  進行方向にバーを移動
			break;
		}
		case ScrollType.Vertical: {
			// With a 400 track and a 100 thumb this is 150 - 300·work, so 0.5 puts the thumb at 0.
			pos_bar.y
			= rect_scrollbase.sizeDelta.y * 0.5f						//  スクロールバータッチ領域の中央に移動
			+ -size_icon.y * 0.5f										//  アイコンの表示エリアは中央固定
			- (rect_scrollbase.sizeDelta.y - size_icon.y) * work;		//  進行方向にバーを移動
			break;
		}
		default: {
			break;
		}
		}
		// アンカー位置を設定.
		rect_scrollbar.anchoredPosition = pos_bar;
	}

	/// <summary>
	/// リストのスクロール位置から、スクロールバーの進行を更新
	/// </summary>
	private void update_scroll_bar_item_scroll() {
		// Unlike update_scroll_bar, this value is used without clamping.
		float normalize = item_scroll.normalizedHeight;

		Vector2 pos_bar = rect_scrollbar.anchoredPosition;
		switch(scroll_type) {
		case ScrollType.Horizontal: {
			pos_bar.x
			= rect_scrollbase.sizeDelta.x * 0.5f						//  スクロールバータッチ領域の中央に移動
			+ -size_icon.x * 0.5f										//  アイコンの表示エリアは中央固定
			- (rect_scrollbase.sizeDelta.x - size_icon.x) * normalize;	//  進行方向にバーを移動
			break;
		}
		case ScrollType.Vertical: {
			pos_bar.y
			= rect_scrollbase.sizeDelta.y * 0.5f						//  スクロールバータッチ領域の中央に移動
			+ -size_icon.y * 0.5f										//  アイコンの表示エリアは中央固定
			- (rect_scrollbase.sizeDelta.y - size_icon.y) * normalize;	//  進行方向にバーを移動
			break;
		}
		default: {
			break;
		}
		}
		// アンカー位置を設定.
		rect_scrollbar.anchoredPosition = pos_bar;
	}

	/// <summary>
	/// 可変にするアイコンの更新処理
	/// </summary>
	private void update_variable_icon() {
		// 可変にするアイコンの更新処理
		Vector2 icon_size = size_scrollbar_icon.sizeDelta;
		// スクロールバーをリストの位置から更新.
		if(null != item_scroll) {
			// マスク比からスクロールの割合を計算
			float rate = 0f;
			switch (scroll_type) {
				case ScrollType.Horizontal: {
					// Both axes divide the mask extent by the list's maxHeight. The thumb is sized
					// only when a list is attached.
					rate = Mathf.Clamp(rect_mask.sizeDelta.x / item_scroll.maxHeight, 0f, 1f);
					icon_size.x = rate * rect_scrollbase.sizeDelta.x;
					break;
				}
				case ScrollType.Vertical: {
					rate = Mathf.Clamp(rect_mask.sizeDelta.y / item_scroll.maxHeight, 0f, 1f);
					// A 400 mask over a 1600 list gives a rate of 0.25, so a 400 track gets a 100
					// thumb. A list shorter than the mask fills the track.
					icon_size.y = rate * rect_scrollbase.sizeDelta.y;
					break;
				}
			}
		}
		//  スクロールバーのサイズを設定
		size_scrollbar_icon.sizeDelta = icon_size;
	}


	/// <summary>
	/// バーの表示/非表示.
	/// </summary>
	public void SetVisible(bool _visible) {
		// SetActive is called only when the state actually changes.
		if(gobj_bar.activeSelf != _visible) {
			gobj_bar.SetActive(_visible);
		}
	}

	public void SetEnable(bool _enable) {
		is_enable = _enable;
	}

	public void SetItemUsedScroll(ItemUsedScroll _item_scroll) {
		// Attaching a list switches Update to list-driven mode. Passing null returns control to
		// drag and content tracking.
		item_scroll = _item_scroll;
	}
}
