/*
 * Popup window that shows one inventory item's detail in the equipment menu. It instantiates an
 * ItemDetail prefab once, on Awake or on the first Show, and configures it once for EquipMenu.
 * Each Show fills the detail, resizes the window and backgrounds for the item kind, fades in the
 * back filter, plays a page sound and registers with WindowFocusManager. Closing through the
 * button or OnEscape hides the window, runs the close callback given to the latest Show, plays a
 * cancel sound and unregisters. While an arms-skill sub-window is open, the close button is made
 * unresponsive.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using Geo.Common;
using Geo.Common.GameParameter;

public class EquipDetailWindow : MonoBehaviour, IEquipDetailWindow, IWindow
{
	[System.Serializable]
	public class AttachObject
	{
		public GameObject ItemDetailsPrefab;		// 詳細ウインドウのプリファブ
		public CommonButton CloseButton;			// 閉じるボタン
		public AttachLabel Label;					// ラベル描画用プリファブー
		public PopUpWindow Window;					// 自分のウィンドウ
		public RectTransform DetailInstantiateRoot;
		public RectTransform Background_1;			// 背景1(装備変更時の背景)
		public RectTransform Background_2;			// 背景2(図鑑などの背景)
		public UIBackFadeFilter BackFadeFilter;		// 背景フィルター(セミ・トランスペアレントのエフェクト)
	}

	/// <summary>
	/// Baseline sizes; each set_bg_size call starts again from these, so adjustments never pile up
	/// across Show calls.
	/// </summary>
	private static readonly Vector2 DEFAULT_BG_SIZE	= new Vector2( 910f, 920f );
	private static readonly Vector2 DEFAULT_BG_1_SIZE = new Vector2( 830f, 760f );
	private static readonly Vector2 DEFAULT_BG_2_SIZE = new Vector2( 830f, 546f );
	private static readonly float BG_1_BUTTON_MARGIN_Y = 115f;

	private const float BULLET_BG_SIZE_DIFF_Y	= 110f;		// 弾丸用Y座標比率
	private const float AVATAR_BG_SIZE_DIFF_Y	= 000f;		// アバター用Y座標比率
	private const float ARMS_SKILL_ONLY_DIFF_Y	= 040f;		// スキルアイコンだけ出す場合のY座標比率

	[SerializeField] private AttachObject attach_object;	// プリファブアタッチ用

	private RectTransform window_transform;					// ウインドウ全体のコンポーネント
	private ItemDetail item_detail;							// アイテム詳細

	private System.Action close_callback;					// クローズコールバック
	/// <summary>
	/// Ensures InitalizeCreated and the arms-skill callbacks are set up once, so repeated Show
	/// calls reuse the same configured detail.
	/// </summary>
	private bool is_initalize_created = false;				// 初期化用

	public bool isShow { get { return this.attach_object.Window.isShow; } }

	// ウインドウを生成 ----------------
	void Awake() {
		this.create_item_detail();
	}

	private void create_item_detail() {
		// Both Awake and Show call this, and the guard makes the second call return, so only one
		// detail instance exists.
		if( null != this.item_detail ) {
			return;
		}
		// 値の獲得
		this.window_transform = attach_object.Window.GetComponent<RectTransform>();

		Transform detail_root = this.attach_object.DetailInstantiateRoot;
		if( null == detail_root ) {
			// 生成先が設定されていなければ、自身を生成先とする
			detail_root = this.attach_object.Window.transform;
		}

		// 生成
		GameObject instance = Instantiate( this.attach_object.ItemDetailsPrefab );
		this.item_detail = instance.GetComponent<ItemDetail>();
		// A missing DetailInstantiateRoot falls back to the window; childCount is passed as the
		// sibling index, so the detail goes after the children already there.
		this.item_detail.SetParentAndSiblingIndex( detail_root, detail_root.childCount);
	}

	// --------------------------------

	public void HideImmediately() {
		// Unlike on_button_close, this skips the close callback and the cancel sound, but still
		// unregisters from WindowFocusManager.
		this.attach_object.Window.HideImmediately();
		if( null != this.attach_object.BackFadeFilter ) {
			this.attach_object.BackFadeFilter.SetVisibleImmediate( false );
		}
		Singleton<WindowFocusManager>.Instance.CloseWindow(this);
	}

	// 表示する
	public bool Show( System.Action _close_callback, InventoryItemParameter _parameter ) {
		// A parameter without master data is rejected with false and nothing is shown, because
		// set_bg_size reads masterData.
		if( null == _parameter ) {
			return false;
		}
		if( null == _parameter.masterData ) {
			return false;
		}

		this.create_item_detail();

		// 初期化設定
		if( false == this.is_initalize_created ) {
			this.item_detail.InitalizeCreated( ItemDetailShowType.EquipMenu );

			this.item_detail.SetCallbackArmsSkill( this.on_arms_skill_select, this.on_arms_skill_close );
			this.is_initalize_created = true;
		}

		// Replaced on every Show, so only the most recent caller's callback runs on close.
		this.close_callback = _close_callback;		// コールバック更新

		this.attach_object.Window.Show();

		this.attach_object.CloseButton.SetResponse( this.on_button_close );
		this.attach_object.Label.LabelSetting();

		// 情報の設定
		item_detail.SetDetail( _parameter, null );

		// 背景サイズを統合管理用の構造に送りこみ
		set_bg_size( _parameter.itemType, _parameter.masterData.ArmsCategory );

		this.attach_object.CloseButton.SetDestinationColor();

		if( null != this.attach_object.BackFadeFilter ) {
			this.attach_object.BackFadeFilter.SetVisible( true );
		}

		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_PAGE1);

		// Paired with CloseWindow in both close paths.
		Singleton<WindowFocusManager>.Instance.OpenWindow(this);

		return true;
	}

	private void on_button_close() {
		this.attach_object.Window.Hide();

		if( null != this.attach_object.BackFadeFilter ) {
			this.attach_object.BackFadeFilter.SetVisible( false );
		}
		if( null != this.close_callback ) {
			close_callback();
		}

		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_CANCEL1);
		Singleton<WindowFocusManager>.Instance.CloseWindow(this);
	}

	/// <summary>
	/// The close button stays unresponsive until on_arms_skill_close attaches on_button_close
	/// again.
	/// </summary>
	private void on_arms_skill_select() {
		this.attach_object.CloseButton.SetNonResponse();
	}

	private void on_arms_skill_close() {
		this.attach_object.CloseButton.SetResponse( this.on_button_close );
	}

	// 背景オブジェクトのサイズを変更する
	private void set_bg_size( ItemType _item_type,
							  ArmsCategory _arms_category ) {
		// Without both backgrounds nothing is resized, the window included.
		if( null == this.attach_object.Background_1
		 || null == this.attach_object.Background_2) {
			return;
		}

		Vector2 wi_size	   = DEFAULT_BG_SIZE;
		Vector2 bg_1_size  = DEFAULT_BG_1_SIZE;
		Vector2 bg_2_size  = DEFAULT_BG_2_SIZE;

		switch( _item_type )
		{
		case ItemType.Arms:
			switch( _arms_category )
			{
			case ArmsCategory.Bullets:
				// Bullets: window 920 to 810, background 1 760 to 650, and background 2 546 minus
				// (110 - 115), i.e. 551.
				wi_size.y -= BULLET_BG_SIZE_DIFF_Y;
				bg_1_size.y -= BULLET_BG_SIZE_DIFF_Y;
				bg_2_size.y -= BULLET_BG_SIZE_DIFF_Y - BG_1_BUTTON_MARGIN_Y;
				break;

			case ArmsCategory.Upgrades:	// 突撃
			case ArmsCategory.PredatorUnits:	// 遠距離
				// Upgrades and PredatorUnits: window 880, background 1 720, background 2 546 minus
				// (40 - 115), i.e. 621.
				wi_size.y -= ARMS_SKILL_ONLY_DIFF_Y;
				bg_1_size.y -= ARMS_SKILL_ONLY_DIFF_Y;
				bg_2_size.y -= ARMS_SKILL_ONLY_DIFF_Y - BG_1_BUTTON_MARGIN_Y;
				break;
			}
			break;

		case ItemType.Avatar:
			// 設定に必要な項目が少なくなったため高さを調整する
			wi_size.y		= wi_size.y    - AVATAR_BG_SIZE_DIFF_Y;
			bg_1_size.y		= bg_1_size.y  - AVATAR_BG_SIZE_DIFF_Y;
			bg_2_size.y		-= AVATAR_BG_SIZE_DIFF_Y - BG_1_BUTTON_MARGIN_Y;

			break;

		default:
			// Other item types, and arms categories not listed above, keep the default sizes.
			break;
		}

		// サイズ反映
		this.window_transform.sizeDelta  = wi_size;

		if( null != this.attach_object.Background_1 ) {
			this.attach_object.Background_1.sizeDelta = bg_1_size;
		}
		if( null != this.attach_object.Background_2 ) {
			this.attach_object.Background_2.sizeDelta = bg_2_size;
		}
	}

	public WindowPriority Priority {
		get { return WindowPriority.EquipDetail; }
	}

	public bool IsEnableControll
	{
		// Control is enabled exactly while the popup reports itself shown.
		get { return attach_object.Window.isShow; }
	}

	public void OnEscape()
	{
		// Escape behaves like the close button: hide, callback, cancel sound, unregister.
		on_button_close();
	}
}
