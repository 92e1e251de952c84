/*
 * Drives the player's near-death UI and recovery flow. DeadStateManager loads two prefabs
 * asynchronously, listens to the player controller's dead-state changes, and on VergeOfDeath
 * builds one of three menu variants chosen by mission, order or MMO context. Menu selections are
 * sent to the server as recovery requests, and server recovery events restore the player and close
 * the menu. DeadStateMenuBase steps a small state machine (dead menu, dialog, fade screen, none)
 * once per frame from DeadStateManager.Update. On a button press it first blocks link aid on the
 * server, and it can optionally wait for and run a revive purchase. LoadInitialDataCoroutine must
 * finish before a menu can be built, because verge_of_death returns early while either prefab is
 * missing.
 */
using Geo;
using Geo.Common;
using Geo.Common.GameParameter;
using Geo.Common.Packet;
using UnityEngine;
using System.Collections.Generic;

public class DeadStateManager : SingletonDeletableMonoBehaviour<DeadStateManager>
{
	/// <summary>
	/// Loaded in LoadInitialDataCoroutine under KickBack.Menu; the fade prefab below is loaded the
	/// same way under KickBack.Fade.
	/// </summary>
	private const string path_menu_prefab = "Prefabs/DeadStateMenu_Alpha";
	private const string path_fade_prefab = "Prefabs/DeadStateFadeScreen";

	/// <summary>
	/// Ids passed through the asynchronous loader so on_callback_load can tell which of the two
	/// prefabs has arrived.
	/// </summary>
	private enum KickBack
	{
		Menu = 0,
		Fade = 1
	}

	/// <summary>
	/// Current menu variant, created anew each time verge_of_death runs; null until the first
	/// VergeOfDeath state.
	/// </summary>
	private DeadStateMenuBase menu;
	private PlayerController player_controller;
	private GameObject menu_prefab;
	private GameObject fade_prefab;
	/// <summary>
	/// Every holder whose prefab loaded is kept here so PreDeleteInstance can dispose it.
	/// </summary>
	private List<ResourceHolder> loaded_resource = new List<ResourceHolder>();

	// 無償復活時に表示するナビゲーションのグループ／ステート
	private int NO_COST_RECOVERY_NAVIGATION_MESSAGE_GROUP_ID = 8;
	private int NO_COST_RECOVERY_NAVIGATION_MESSAGE_STATE_ID = 1;

	/// <summary>
	/// Written only through SetPaidDeathPenaltyStatus; ShowPrevLogoutDeadStatusCoroutine sets it
	/// back to false.
	/// </summary>
	public bool isPaidDeathPenalty
	{
		get;
		private set;
	}

	private void Awake()
	{
		SetParent("GameManager");
	}

	private void Start()
	{
		if (null == SingletonMonoBehaviour<GameManager>.Instance)
			return;
	}

	/// <summary>
	/// Yields once per frame until both prefab fields are set. If a load yields no GameObject,
	/// on_callback_load never sets that field and the coroutine keeps waiting.
	/// </summary>
	public System.Collections.IEnumerator LoadInitialDataCoroutine()
	{
		// The controller may not exist yet; Update retries this each frame until it succeeds.
		init_player_controller ();

		// デッドステートメニューPrefabロード
		Singleton<ResourceManager>.Instance.LoadResourceFromResourcesAsync<GameObject>(
			path_menu_prefab, (int)KickBack.Menu, on_callback_load);

		// 瀕死フェードPrefabロード
		Singleton<ResourceManager>.Instance.LoadResourceFromResourcesAsync<GameObject>(
			path_fade_prefab, (int)KickBack.Fade, on_callback_load);

		while (null == menu_prefab || null == fade_prefab) {
			yield return null;
		}
	}

	// 削除時の事前処理
	public void PreDeleteInstance()
	{
		// Clearing after disposal means a second call disposes nothing twice.
		foreach (var load in loaded_resource) load.Dispose();
		loaded_resource.Clear ();
	}

	private void on_callback_load(ResourceHolder _load_object, int _kickback_id)
	{
		// A null prefab returns before the holder is stored, so the matching prefab field stays
		// null and PreDeleteInstance never disposes that holder.
		GameObject prefab = ResourceHolder.GetResource<GameObject> (_load_object);
		if (null == prefab)
			return;

		this.loaded_resource.Add (_load_object);

		var kickback = (KickBack)_kickback_id;
		switch (kickback) {
		case KickBack.Menu:
			menu_prefab = prefab;
			break;

		case KickBack.Fade:
			fade_prefab = prefab;
			break;

		default:
			break;
		}
	}

	/// <summary>
	/// Returns false while GameManager has no player controller; on success subscribes
	/// on_change_dead_state, the only entry point for dead-state changes here.
	/// </summary>
	private bool init_player_controller()
	{
		player_controller = SingletonMonoBehaviour<GameManager>.Instance.playerController;
		if (null == player_controller)
			return false;

		player_controller.OnChangeDeadState += on_change_dead_state;
		return true;
	}
	
	private void Update()
	{
		// Short-circuits so init is only tried while the controller is null, and the frame is
		// skipped if it is still missing.
		if (null == player_controller && !init_player_controller())
			return;

		// Passes the link aid limit, truncated to int, every frame; the menu only pushes it to its
		// UI when the value changes.
		if (null != menu) 
			menu.Update ((int)player_controller.GetLinkAidLimit ());
	}

	/// <summary>
	/// Raised through menu.OnUIEvent when a menu subclass calls ExecuteEvent.
	/// </summary>
	private void on_ui_select(Geo.Common.GameParameter.RecoveryType _recovery_type)
	{
		send_recovery (_recovery_type);
	}



	/// <summary>
	/// None and any unlisted value fall through with no effect.
	/// </summary>
	private void on_change_dead_state(DeadStateController.DeadStateType _dead_state_type)
	{
		switch (_dead_state_type) {
		case DeadStateController.DeadStateType.None:
			break;

		case DeadStateController.DeadStateType.VergeOfDeath:
			verge_of_death ();
			break;

		case DeadStateController.DeadStateType.AcceptLinkAid:
			accept_link_aid ();
			break;

		case DeadStateController.DeadStateType.ApparentDeath:
			apparent_death ();
			break;

		case DeadStateController.DeadStateType.ApparentDeathNearLimit:
			apparent_death_near_limit ();
			break;

		case DeadStateController.DeadStateType.TimeupRecovery:
			timeup_recovery ();
			break;

		case DeadStateController.DeadStateType.Revocer:
			recovery ();
			break;

		default:
			break;
		}
	}

	/// <summary>
	/// The checks run in this order, so a mission wins over an active own order, and MMO is the
	/// fallback. With a missing prefab nothing is built and the menu button stays enabled.
	/// </summary>
	private void verge_of_death()
	{
		// リソースの準備に失敗してるなら終了
		if (null == menu_prefab || null == fade_prefab)
			return;

		// 各メニュー処理用インスタンスの生成
		if (SingletonMonoBehaviour<MissionManager>.Instance.isMission) {
			menu = new MissionDeadStateMenu (menu_prefab, fade_prefab);
		} else if (SingletonMonoBehaviour<OrderManager>.Instance.isMyOrderStart) {
			menu = new OrderDeadStateMenu (menu_prefab, fade_prefab);
		} else {
			menu = new MMODeadStateMenu(menu_prefab, fade_prefab);
		}

		// メニュー選択時のコールバック
		menu.OnUIEvent += on_ui_select;

		// 処理開始
		menu.StartDeadMenu ();



		// 瀕死時はメニューボタンを操作不能にする
		SingletonMonoBehaviour<SubMenuManager>.Instance.SetMenuButtonState (false);
	}

	/// <summary>
	/// Only closes the menu; the reference is kept, so later Update calls reach it but do nothing
	/// while its state is None.
	/// </summary>
	private void accept_link_aid()
	{
		// なんかメニューが開いてたら閉じる
		if (null != menu) {
			menu.Close ();
		}
	}

	private void apparent_death()
	{

	}

	/// <summary>
	/// Only the MMO variant posts this warning to chat, formatting the ForceLogoutSystemMessage
	/// template with the single constant argument shown.
	/// </summary>
	private void apparent_death_near_limit()
	{
		if (null == menu)
			return;

		if (DeadStateMenuType.MMO != menu.MenuType )
			return;

		// テキスト取得

		string message = string.Format
			(Singleton<TextDataManager>.Instance.GetMenuTextData
			 (WordsAndText.MenuTextID.ForceLogoutSystemMessage), 60f);
		SingletonMonoBehaviour<ChatTextManager>.Instance.AddText (message, FilterMenuManager.FILTER.Warning);

	}
	
	/// <summary>
	/// Only the MMO variant reacts: it closes the menu and requests logout. The callback ignores
	/// _is_success and always builds a one-button dialog whose button plays a sound and forces the
	/// logout scene change.
	/// </summary>
	private void timeup_recovery()
	{
		//最後に表示したメニュー画面を消す
		if (null == menu)
		{
			return;
		}
		if (DeadStateMenuType.MMO != menu.MenuType)
		{
			return;
		}
		menu.Close();

		//ログアウト処理をし、ログアウトシーンへ遷移する
		NetworkManager.Instance.RequestLogout((_is_success) =>
		{
			//ダイアログのテキストを作成する
			ErrorDialogManager.Instance.ClearDialogBox();
			// ClearDialogBox runs first so this dialog is the only one shown.
			string title = Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.Logout);
			string message = Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.RecoveryTimeupMessage);
			DialogBoxParameter dialog_parameter = new DialogBoxParameter(title, message);
			string button_text = Singleton<TextDataManager>.Instance.GetChoiceText(WordsAndText.ChoiceTextID.Confirm);
			DialogBoxButtonParameter button_parameter = new DialogBoxButtonParameter(
				button_text,
				() =>
				{
					Singleton<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_ENTER1);

					SceneManager.Instance.LogoutSceneChange(SceneManager.ChangeType.Force, null);
				});

			//ダイアログを生成する
			dialog_parameter.AddButtonParameter(button_parameter);
			ErrorDialogManager.Instance.CreateDialogBox(dialog_parameter);
		});
	}

	private void recovery()
	{
	}



	/// <summary>
	/// Does nothing before the first VergeOfDeath has created a menu.
	/// </summary>
	public void ForceCloseUI()
	{
		if (null == menu)
			return;

		menu.Close ();
	}





	/// <summary>
	/// The request is wrapped in a timeout task expecting ProtocolItem.RecoveryRes; both replies
	/// and timeouts land in recv_recovery_res.
	/// </summary>
	private void send_recovery(Geo.Common.GameParameter.RecoveryType _select_recovery_type)
	{
		ReqResTimeoutTask.Create (new RecoveryReq(){RecoveryType = _select_recovery_type}, (int)Geo.Common.Protocol.ProtocolItem.RecoveryRes, recv_recovery_res);
	}

	private void recv_recovery_res(ReqResTimeoutResult _result, Garnorex.Photon.Packet.PacketBase _packet_base)
	{
		// タイムアウト処理（リクエストしたタイミングとレスポンスを受け取るまでの間で
		// 瀕死中ではなくなっていた場合はこのレスポンスを無視する
		if (null == player_controller || !player_controller.IsDead)
			return;

		// Timeouts and errors are dropped without changing the menu state.
		if (_result != ReqResTimeoutResult.Success)
			return;

		var recovery_res = _packet_base as RecoveryRes;
		if (null == recovery_res)
			return;

		// BadRequest and unknown codes are ignored. Success lets the menu react before closing it.
		// UnknownTarget calls StartDeadMenu, which returns next_ui to DeadMenu, or to None on an
		// immediate-revive field.
		switch (recovery_res.Result) {
		case RecoveryRes.ResultCode.BadRequest:
			break;

		// 蘇生成功
		case RecoveryRes.ResultCode.Success:
			menu.OnRecovery(recovery_res.RecoveryType);
			menu.Close();
			break;

		// 対象不明
		case RecoveryRes.ResultCode.UnknownTarget:
			menu.StartDeadMenu();
			break;

		default:
			break;
		}
	}


	/// <summary>
	/// Server-driven recovery, ignored unless the player is still dead. Each listed type runs
	/// recovery_base through its handler. An unlisted type skips restoring the player and closing
	/// the menu, yet menu.OnRecovery below still runs for it.
	/// </summary>
	public void RecvRecoveryEvent(Geo.Common.GameParameter.RecoveryType _recovery_type, Vector3 _pos, float _rotate_y)
	{
		if (!player_controller.IsDead)
			return;

		switch (_recovery_type) {
		case RecoveryType.AfterDeath:
			recv_confirmed_dead (_recovery_type, _pos, _rotate_y);
			break;
	
		case RecoveryType.Crown:
			recv_respawn_recovery (_recovery_type, _pos, _rotate_y);
			break;
	
		case RecoveryType.Point:
			recv_point_recovery (_recovery_type, _pos, _rotate_y);
			break;

		case RecoveryType.Course:
			recv_couse_recovery (_recovery_type, _pos, _rotate_y);
			break;
	
		case RecoveryType.Coin:
			recv_coin_recovery (_recovery_type, _pos, _rotate_y);
			break;

		case Geo.Common.GameParameter.RecoveryType.LinkAid:
			recv_link_aid (_recovery_type, _pos, _rotate_y);
			break;
	
		case Geo.Common.GameParameter.RecoveryType.NoCost:
			recv_no_cost_recovery (_recovery_type, _pos, _rotate_y);
			break;

		default:
			break;
		}

		menu.OnRecovery (_recovery_type);
	}


	/// <summary>
	/// Every handler calls this; only recv_confirmed_dead does something before it, hiding the chat
	/// window.
	/// </summary>
	private void recovery_base(Geo.Common.GameParameter.RecoveryType _recovery_type, Vector3 _pos, float _rotate_y)
	{
		player_controller.RecoverFromDeadState (_recovery_type, _pos, _rotate_y);
		menu.Close ();
	}
	
	/// <summary>
	/// Crown recovery additionally restores the lock-on display and resets the camera after the
	/// shared step.
	/// </summary>
	private void recv_respawn_recovery(Geo.Common.GameParameter.RecoveryType _recovery_type, Vector3 _pos, float _rotate_y)
	{
		recovery_base (_recovery_type, _pos, _rotate_y);

		// リスポーン後、ロックオン表示を戻してカメラの向きをリセット
		SingletonMonoBehaviour<GameManager>.Instance.playerCamera.SetVisibleLockOn (true);
		SingletonMonoBehaviour<GameManager>.Instance.playerCamera.ResetCameraRotation (false);
	}
	
	private void recv_point_recovery(Geo.Common.GameParameter.RecoveryType _recovery_type, Vector3 _pos, float _rotate_y)
	{
		recovery_base (_recovery_type, _pos, _rotate_y);
	}
	
	private void recv_couse_recovery(Geo.Common.GameParameter.RecoveryType _recovery_type, Vector3 _pos, float _rotate_y)
	{
		recovery_base (_recovery_type, _pos, _rotate_y);
	}
	
	private void recv_coin_recovery(Geo.Common.GameParameter.RecoveryType _recovery_type, Vector3 _pos, float _rotate_y)
	{
		recovery_base (_recovery_type, _pos, _rotate_y);
	}
	
	/// <summary>
	/// Hides the chat window. The base OnRecovery skips re-showing it, and skips re-enabling the
	/// menu button, for AfterDeath, so both stay off.
	/// </summary>
	private void recv_confirmed_dead(Geo.Common.GameParameter.RecoveryType _recovery_type, Vector3 _pos, float _rotate_y)
	{
		SingletonMonoBehaviour<UICommonManager>.Instance.SetVisibleFilterType (false, UI_VIEW_TYPES.ChatWindow);
		recovery_base (_recovery_type, _pos, _rotate_y);
	}

	private void recv_link_aid(Geo.Common.GameParameter.RecoveryType _recovery_type, Vector3 _pos, float _rotate_y)
	{
		recovery_base (_recovery_type, _pos, _rotate_y);
	}

	/// <summary>
	/// After the shared step, posts the navigation message identified by the two id fields.
	/// </summary>
	private void recv_no_cost_recovery(Geo.Common.GameParameter.RecoveryType _recovery_type, Vector3 _pos, float _rotate_y)
	{
		recovery_base (_recovery_type, _pos, _rotate_y);

		SingletonMonoBehaviour<UIBtlNavigationWindow>.Instance.AddNavigation(
			NO_COST_RECOVERY_NAVIGATION_MESSAGE_GROUP_ID, NO_COST_RECOVERY_NAVIGATION_MESSAGE_STATE_ID, false);
	}


	public void SetPaidDeathPenaltyStatus(bool _is_paid_death_penalty)
	{
		isPaidDeathPenalty = _is_paid_death_penalty;
	}

	/// <summary>
	/// Computes the penalty from max exp and base luck and shows it in a one-button box. The flag
	/// is reset as soon as the box is created, not when it closes. The coroutine then yields until
	/// the Close button sets _is_finish.
	/// </summary>
	public System.Collections.IEnumerator ShowPrevLogoutDeadStatusCoroutine()
	{
		bool _is_finish = false;

		// 死亡ペナルティ経験値
		int _death_penalty_exp = Geo.Common.Player.DeathPenaltyCalculator.Total(
			                         SingletonMonoBehaviour<PlayerStatusManager>.Instance.maxExp,
			                         SingletonMonoBehaviour<PlayerStatusManager>.Instance.baseLuck);

		ParamMessageBox _param = new ParamMessageBox ();
		string _message = string.Format (
			               	Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.DeadStatePrevLogin),
							_death_penalty_exp);

		_param.SetParameters (MessageBoxType.Selections1,
			_message,
			true,
			ParamMessageBox.AlphaStrength.MIDDLE,
			TextAnchor.MiddleCenter);

		string _choice_text = Singleton<TextDataManager> .Instance.GetChoiceText (WordsAndText.ChoiceTextID.Close);
		_param.AddButtonParamater (_choice_text, true,
			() =>
			{
				_is_finish = true;
			}, false);

		_param.SetOverwrite (ParamMessageBox.OverwriteMode.Enable);

		SingletonMonoBehaviour<MessageBoxManager>.Instance.CreateMessageBox (_param);

		// 死亡ペナルティ表示済みステータスを戻す
		SetPaidDeathPenaltyStatus (false);

		while (!_is_finish) {
			yield return null;
		}
	}
}

/// <summary>
/// Base for the menu variants. Subclasses supply the buttons and MenuType and react through
/// OnUpdateShowDialog and OnFinishLinkAidBlock. Update reads next_ui each frame to decide which UI
/// step to run.
/// </summary>
public abstract class DeadStateMenuBase
{
	protected enum UIType
	{
		None,
		DeadMenu,
		Dialog,
		FadeScreen,
	}
	private const float fade_time = 3.0f;				// フェードインにかかる時間
	/// <summary>
	/// Transitions: StartDeadMenu sets DeadMenu or None, a button press sets Dialog, StartFadeout
	/// sets FadeScreen, the end of the fade sets None, and Close sets None.
	/// </summary>
	private UIType next_ui;								// 次に処理が走るUIタイプ
	private UIDeadStateMenu dead_menu = null;			// 瀕死メニュー
	private UnityEngine.UI.Image fade_screen = null;	// 瀕死フェード
	/// <summary>
	/// Last value pushed to the menu. It starts at 0, so a first limit of 0 never calls
	/// SetLinkAidLimit; a first limit of 2 does.
	/// </summary>
	private int link_aid_limit;							// リンクエイド可能回数表示用
	private float fade_time_count;						// 計測時間
	private int select_dead_menu_button_id;				// 選択したボタンのID
	private System.Action on_end_fadeout;				// フェードアウトが終わった時に実行される

	// ロードした時点でゲームオブジェを受け取ってる
	private GameObject menu_prefab;						// メニュー用ゲームオブジェPrefab
	private GameObject fade_prefab;						// フェード用ゲームオブジェPrefab
	private ProductPurchaseController revive_controller;	// 復帰アイテムを購入するインスタンス

	// ここからパブリック変数
	public event System.Action<Geo.Common.GameParameter.RecoveryType> OnUIEvent = (_callback) => {};
	public abstract DeadStateMenuType MenuType { get; }

	/// <summary>
	/// 瀕死メニューのボタン情報を生成する
	/// </summary>
	protected abstract List<DeadStateButtonParameter> CreateDeadMenuButtonParam();

	// ここからメソッド
	public DeadStateMenuBase(GameObject _menu_prefab, GameObject _fade_prefab, bool _use_revive_purchase)
	{
		// Without revive purchase the error flag is set true, so Update's product-detail gate
		// never waits. With it, the flag is false and details are requested at once, and Update
		// holds until they arrive or the request fails.
		this.menu_prefab = _menu_prefab;
		this.fade_prefab = _fade_prefab;

		// 復帰購入機能を使わない時，受信リザルトコードを無にして商品を準備完了扱い
		if( !_use_revive_purchase )
		{
			// Here the flag only means "do not wait for product details"; no request was made.
			isReviveProductDetailError = true;
			return;
		}

		// 以下復帰購入機能を使う
		isReviveProductDetailError = false;

		// 復帰IAPを購入するインスタンスを作成
		revive_controller = new ProductPurchaseController( (Geo.Common.Payment.SystemProductId)99000001 );

		// A failed request sets isReviveProductDetailError through
		// on_finish_request_product_detail, which releases Update's gate.
		RequestProductDetailRevive ();
	}

	public bool isReviveProductDetailError { get; private set; }
	public bool useRevivePurchase { get { return null != revive_controller; } }
	public bool hasReviveProductDetail { get { return null != revive_controller ? revive_controller.hasProductDetail : false; } }
	/// <summary>
	/// Returns -1 when no purchase controller exists.
	/// </summary>
	public int needPurchaseReviveVirtualMoney
	{
		get { return null != revive_controller ? revive_controller.needPurchaseVirtualMoney : -1; }
	}



	/// <summary>
	/// 瀕死メニューを生成して開く
	/// </summary>
	public virtual void StartDeadMenu()
	{
		// 即時蘇生フィールドの場合は瀕死メニューを出さない
		if (SingletonDeletableMonoBehaviour<FieldManager>.IsEntityInstance &&
		    SingletonDeletableMonoBehaviour<FieldManager>.Instance.isImmediateReviveField) {
			// On an immediate-revive field neither the menu nor the fade screen is ever created.
			next_ui = UIType.None;
			return;
		}

		next_ui = UIType.DeadMenu;
	}

	/// <summary>
	/// 瀕死時フェードアウト開始時に使用
	/// </summary>
	public void StartFadeout(System.Action _on_end_fadeout)
	{
		// Hides the menu, toasts the player's name, ensures the fade screen exists and starts a
		// three-second countdown; show_fade_screen invokes the callback once when the countdown
		// runs out.
		if (null != dead_menu) {
			dead_menu.SetActive(false);
		}

		SingletonMonoBehaviour<UIToastMessage>.Instance.AddToast(string.Format(
			Singleton<TextDataManager>.Instance.GetToastMessage(WordsAndText.ToastMessageID.SomeoneIsDead),
			GameManager.PlayerName));

		cleate_fade_screen ();
		next_ui = UIType.FadeScreen;
		fade_time_count = DeadStateMenuBase.fade_time;
		on_end_fadeout = _on_end_fadeout;
	}


	/// <summary>
	/// 個別更新
	/// </summary>
	public virtual void Update(int _link_aid_limit)
	{
		// While purchase is enabled and details have neither arrived nor failed, the whole update
		// is skipped, so no UI appears.
		if (useRevivePurchase && !revive_controller.hasProductDetail && !isReviveProductDetailError) {
			return;
		}

		switch (next_ui) {
		case UIType.None:
			break;

		case UIType.DeadMenu:
			show_dead_menu (_link_aid_limit);
			break;

		case UIType.Dialog:
			OnUpdateShowDialog(select_dead_menu_button_id);
			break;

		case UIType.FadeScreen:
			show_fade_screen ();
			break;

		default:
			break;
		}
	}
	
	/// <summary>
	/// 閉じる
	/// </summary>
	public void Close()
	{
		// State goes to None first so following Updates do nothing. The fields are not nulled, but
		// Unity's overloaded null check treats destroyed objects as null, so a later
		// cleate_dead_menu builds fresh objects.
		next_ui = UIType.None;

		// OrbShopメッセージボックスを表示中の場合に備えて、強制的にキャンセルして閉じる
		MessageBoxManager.Instance.Cancel();

		// 購入中かもしれないので．
		if( null != revive_controller && !revive_controller.isFinished ){
			revive_controller.Cancel ();
		}

		// 生成したものを削除する
		if (null != dead_menu) {
			GameObject.Destroy (dead_menu.gameObject);
		}
		if (null != fade_screen) {
			SingletonMonoBehaviour<UIManager>.Instance.RemoveRootUIObject (UIIndex.DeadFadeUI);
			GameObject.Destroy (fade_screen.gameObject);
		}
	}

	/// <summary>
	/// 瀕死メニュー表示用
	/// </summary>
	/// <returns></returns>
	private bool show_dead_menu(int _link_aid_limit)
	{
		// Runs every frame in DeadMenu; both helpers return early once their objects exist, so
		// only the first frame instantiates. The return value is ignored by Update.
		cleate_fade_screen ();							// フェードスクリーン
		if (false == cleate_dead_menu ())				// デッドメニュー
			return false;

		if (link_aid_limit != _link_aid_limit) {
			link_aid_limit = _link_aid_limit;
			dead_menu.SetLinkAidLimit (_link_aid_limit);
		}

		return true;
	}

	/// <summary>
	/// 選択したらダイアログを出したい時に呼ぶ
	/// </summary>
	/// <param name="message"></param>
	/// <param name="yes"></param>
	/// <param name="no"></param>
	protected bool ShowDialog(string message, GeneralWindowButtonManager.OnGeneralWindowButton yes, GeneralWindowButtonManager.OnGeneralWindowButton no)
	{
		// Refuses to stack on an open message box and returns false. Otherwise adds No then Yes
		// and returns true unless CreateMessageBox returns -1.
		if(SingletonMonoBehaviour<MessageBoxManager>.Instance.isAwake)
			return false;

		ParamMessageBox _param = new ParamMessageBox();
		_param.AddButtonParamater(Singleton<TextDataManager>.Instance.GetChoiceText(WordsAndText.ChoiceTextID.No), true, no, true);
		_param.AddButtonParamater(Singleton<TextDataManager>.Instance.GetChoiceText(WordsAndText.ChoiceTextID.Yes), true, yes, false);
		
		_param.SetParameters(
			MessageBoxType.Selections2,
			message,
			true,
			ParamMessageBox.AlphaStrength.CLEAR,
			TextAnchor.MiddleCenter);

		return -1 !=  SingletonMonoBehaviour<MessageBoxManager>.Instance.CreateMessageBox(_param);
	}

	/// <summary>
	/// ダイアログ表示中に次どのUIを表示するか？
	/// </summary>
	/// <param name="_type"></param>
	protected void ChangeSelectDialogNextUI(UIType _type)
	{
		// 現在暗転中ならデッドメニューを閉じちゃダメ！（ダイアログ表示中の処理中断時に影響）
		if (UIType.None != _type
			&& _type != UIType.FadeScreen
			&& null != dead_menu) {
			// DeadMenu and Dialog both hide the menu here; for DeadMenu the next Update
			// reactivates it through cleate_dead_menu.
			dead_menu.SetActive(false);
		}

		this.next_ui = _type;
	}



	/// <summary>
	/// ダイアログ表示中の更新処理（継承先で実装する）
	/// </summary>
	/// <param name="_button_id"></param>
	protected virtual void OnUpdateShowDialog(int _button_id)
	{

	}
	
	/// <summary>
	/// 瀕死フェード表示中
	/// </summary>
	/// <returns></returns>
	private void show_fade_screen()
	{
		// The alpha rises linearly as the countdown falls: with 1.5 of 3 seconds left it is 1 -
		// 1.5/3 = 0.5. Once below zero the count is clamped, the state becomes None and the
		// callback runs; the screen keeps its last alpha until Close destroys it.
		fade_time_count -= Time.deltaTime;
		if (fade_time_count < 0.0f) {
			fade_time_count = 0.0f;

			// 次に表示するUIはなし
			next_ui = UIType.None;

			// 暗転終了時にコールバックがあればコールバックする
			if (null != on_end_fadeout) {
				on_end_fadeout.Invoke();
			}

			return;
		}

		fade_screen.color = new Color (0.0f, 0.0f, 0.0f, 1.0f - fade_time_count / fade_time);
	}

	/// <summary>
	/// メニュー表示生成
	/// </summary>
	private bool cleate_dead_menu()
	{
		// すでに表示してたら終了
		if (null != dead_menu) {
			// 非表示だったら表示する
			if (!dead_menu.isActive) {
				dead_menu.SetActive (true);
			}
			return true;
		}

		// プレハブがない
		if (null == menu_prefab)
			return false;

		// A new menu gets its buttons from the subclass, is parented to the canvas at the relative
		// UI scale, is registered as the DeadMenu root UI and gets its selection callback.
		var menu_object = UnityEngine.GameObject.Instantiate (menu_prefab) as UnityEngine.GameObject;
		if (null == menu_object)
			return false;

		dead_menu = menu_object.GetComponent<UIDeadStateMenu> ();
		if (null == dead_menu)
			return false;

		// ボタンのgenerate
		List<DeadStateButtonParameter> button_parameter = CreateDeadMenuButtonParam ();
		dead_menu.InitializeParameter (button_parameter);

		// レイヤー関連
		SingletonMonoBehaviour<UIManager>.Instance.SetCanvasChild (menu_object.transform);
		dead_menu.transform.localScale = Vector3.one * UIManager.RelativeUIScale;
		dead_menu.transform.localPosition = Vector3.zero;
		SingletonMonoBehaviour<UIManager>.Instance.RegisterRootUIObject (UIIndex.DeadMenu, menu_object);
		SingletonMonoBehaviour<UIManager>.Instance.AlignmentSiblingUI ();

		// コールバックの設定
		dead_menu.OnSelect += on_select_dead_menu;

		// このオブジェクトを開いた時に開いてたら閉じる
		SingletonMonoBehaviour<SubMenuManager>.Instance.ForceClose ();
		SingletonMonoBehaviour<MessageBoxManager>.Instance.Cancel ();

		dead_menu.SetActive (true);

		return true;
	}
	
	/// <summary>
	/// 瀕死フェード生成
	/// </summary>
	private void cleate_fade_screen()
	{
		// すでに表示してたら終了
		if (null != fade_screen)
			return;
		
		// Created once and reused; Close is the only place that removes it.
		var fade_object = UnityEngine.GameObject.Instantiate (fade_prefab) as UnityEngine.GameObject;
		
		fade_screen = fade_object.GetComponent<UnityEngine.UI.Image> ();
		
		// レイヤー生成
		SingletonMonoBehaviour<UIManager>.Instance.SetCanvasChild (fade_object.transform);
		fade_screen.transform.localScale = Vector3.one * UIManager.RelativeUIScale;
		fade_screen.transform.localPosition = Vector3.zero;

		// スクリーンサイズにあわせて大きさを調整する
		float width = UnityEngine.Screen.width / UIManager.RelativeUIScale + 1.0f;
		float height = UnityEngine.Screen.height / UIManager.RelativeUIScale + 1.0f;
		fade_screen.rectTransform.sizeDelta = new UnityEngine.Vector2 (width, height);

		SingletonMonoBehaviour<UIManager>.Instance.RegisterRootUIObject (UIIndex.DeadFadeUI, fade_object);
		SingletonMonoBehaviour<UIManager>.Instance.AlignmentSiblingUI ();
		// Starts fully transparent; show_fade_screen darkens it during the fade.
		fade_screen.color = new Color32 (0x00, 0x00, 0x00, 0x00);
	}


	private void on_select_dead_menu(int _button_id)
	{
		// まず、リンクエイドブロックを試みて、ブロックで返ってくる瞬間の時間差で、リンクエイドが飛ぶ問題を防ぐ
		next_ui = UIType.Dialog;
		// Kept for OnUpdateShowDialog and OnFinishLinkAidBlock, which both receive this id.
		select_dead_menu_button_id = _button_id;
		dead_menu.SetActive (false);

		request_link_aid_block (Geo.Common.Player.LinkAidBlockType.Block);
	}

	private void request_link_aid_block(Geo.Common.Player.LinkAidBlockType _block_type)
	{
		// Every response path of on_receive_link_aid_block hides this indicator first.
		SingletonMonoBehaviour<UILoadingManager>.Instance.Show ();
		ReqResTimeoutTask.Create (new Geo.Common.Packet.LinkAidBlockReq (_block_type), (int)Geo.Common.Protocol.ProtocolItem.LinkAidBlockRes, on_receive_link_aid_block);
	}

	///<summary>
	/// リンクエイドブロックを解除する
	///</summary>
	protected void RequestLinkAidBlockRelease()
	{
		request_link_aid_block (Geo.Common.Player.LinkAidBlockType.Release);
	}

	/// <summary>
	/// An Error result, a missing or wrong packet, a non-success code, or a Release reply all
	/// return to the dead menu. Only a successful Block hands the stored button id to
	/// OnFinishLinkAidBlock.
	/// </summary>
	private void on_receive_link_aid_block(ReqResTimeoutResult _result, Garnorex.Photon.Packet.PacketBase _packet_base)
	{
		SingletonMonoBehaviour<UILoadingManager>.Instance.Hide ();

		// リンクエイドブロック要求のレスポンスが来ないのでダイアログ再表示しない．
		if( _result == ReqResTimeoutResult.Error ){
			ChangeSelectDialogNextUI (UIType.DeadMenu);
			return;
		}

		var packet = _packet_base as Geo.Common.Packet.LinkAidBlockRes;
		if (null == packet) {
			ChangeSelectDialogNextUI (UIType.DeadMenu);
			return;
		}
		
		if (packet.Result != Geo.Common.Packet.LinkAidBlockRes.ResultCode.Success) {
			ChangeSelectDialogNextUI (UIType.DeadMenu);
			return;
		}

		if (packet.BlockType == Geo.Common.Player.LinkAidBlockType.Block) {
			OnFinishLinkAidBlock (select_dead_menu_button_id);
		} else {
			ChangeSelectDialogNextUI (UIType.DeadMenu);
		}
	}

	protected virtual void OnFinishLinkAidBlock(int _select_dead_menu_button_id)
	{
	}


	protected void RequestProductDetailRevive()
	{
		if( !useRevivePurchase ){ return; }

		revive_controller.RequestProductDetail( on_finish_request_product_detail);
	}

	/// <summary>
	/// Only failure is recorded; success is read later through hasProductDetail.
	/// </summary>
	private void on_finish_request_product_detail(bool _is_success)
	{
		if( !_is_success ){
			isReviveProductDetailError = true;
		}
	}

	protected void RequestRevivePurchase()
	{
		if( !useRevivePurchase ){ return; }

		revive_controller.Begin (
			on_finish_purchase_revive_product,
			on_cancel_purchase_revive_product);
	}

	private void on_finish_purchase_revive_product(
		OrbShopErrorCode _orbshop_result,
		Geo.Common.Packet.Billing.ApplyStoreProductRes.ResultCode _apply_result,
		Geo.Common.Payment.SystemProductId[] _applied_product_ids)
	{
		// Any purchase or apply failure releases the link aid block so the menu can return; only
		// full success closes the menu.
		if (_orbshop_result != OrbShopErrorCode.PurchaseProductSuccess) {
			RequestLinkAidBlockRelease ();
			return;
		}
		if (_apply_result != Geo.Common.Packet.Billing.ApplyStoreProductRes.ResultCode.OK) {
			RequestLinkAidBlockRelease ();
			return;
		}

		Close ();
	}

	private void on_cancel_purchase_revive_product()
	{
		RequestLinkAidBlockRelease ();
	}




	/// <summary>
	/// 選択された蘇生タイプをUIイベントとして通知する
	/// </summary>
	/// <param name="_type"></param>
	protected void ExecuteEvent(Geo.Common.GameParameter.RecoveryType _type)
	{
		// The event starts with an empty handler, so Invoke works with no subscriber.
		OnUIEvent.Invoke (_type);
	}


	/// <summary>
	/// 蘇生を受け取ったときに呼ばれる
	/// 継承先でオーバーライドを推奨
	/// </summary>
	/// <param name="_recovery_type"></param>
	public virtual void OnRecovery(Geo.Common.GameParameter.RecoveryType _recovery_type)
	{
		// For every type but AfterDeath, re-enables the menu button disabled in verge_of_death and
		// re-shows the chat window.
		if (Geo.Common.GameParameter.RecoveryType.AfterDeath != _recovery_type) {
			SingletonMonoBehaviour<SubMenuManager>.Instance.SetMenuButtonState (true);
			SingletonMonoBehaviour<UICommonManager>.Instance.SetVisibleFilterType (true, UI_VIEW_TYPES.ChatWindow);
		}
	}
}
