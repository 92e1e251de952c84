/*
 * Shows a popup with one friend's name, level, login state, bond gauge and detail text, and
 * reports which button was pressed. Awake wires the shared button row to on_select_button. Show
 * fills the labels, rebuilds the buttons for the window type, shows the popup and fade, and
 * registers with WindowFocusManager. A row button, the close button and escape all go through
 * on_select_button, which hides the window, plays a sound and passes the ButtonType to the
 * callback set by RegisterFinishEvent.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Geo.Common.GameParameter;

/// <summary>
/// フレンドウィンドウクラス
/// </summary>
public class FriendWindow : MonoBehaviour, IWindow
{

	// ********************************************************************************
	// 定数宣言
	// ********************************************************************************

	/// <summary>
	/// 絆Bar最大横幅
	/// </summary>
	private const int MAX_BONDS_BAR_WIDTH = 884;

	// ********************************************************************************
	// Inspector用変数宣言
	// ********************************************************************************

	/// <summary>
	/// プレイヤー名ラベル
	/// </summary>
	[SerializeField]
	private UnityEngine.UI.Text name_text;

	/// <summary>
	/// レベルラベル
	/// </summary>
	[SerializeField]
	private UnityEngine.UI.Text level_text;

	/// <summary>
	/// ログイン状態画像
	/// </summary>
	[SerializeField]
	private UnityEngine.UI.Image login_state_image;

	/// <summary>
	/// ログイン状態ラベル
	/// </summary>
	[SerializeField]
	private UnityEngine.UI.Text login_state_text;

	/// <summary>
	/// 絆バー画像
	/// </summary>
	[SerializeField]
	private UnityEngine.UI.Image bonds_bar_image;

	/// <summary>
	/// 絆レベルラベル
	/// </summary>
	[SerializeField]
	private UnityEngine.UI.Text bonds_text;

	/// <summary>
	/// 詳細テキストラベル
	/// </summary>
	[SerializeField]
	private UnityEngine.UI.Text detail_text;

	/// <summary>
	/// ウィンドウボタン
	/// </summary>
	[SerializeField]
	private CommunityWindowButtons window_buttons;

	/// <summary>
	/// 閉じるボタン
	/// </summary>
	[SerializeField]
	private CommonButton close_button;

	/// <summary>
	/// ポップアップウィンドウ
	/// </summary>
	[SerializeField]
	private PopUpWindow popup_window;

	/// <summary>
	/// 背景フェードフィルタ
	/// </summary>
	[SerializeField]
	private UIBackFadeFilter back_fade;

	// ********************************************************************************
	// 変数宣言
	// ********************************************************************************

	/// <summary>
	/// 終了時のコールバック
	/// </summary>
	private FriendWindow.FinishCallback finish_callback;

	// ********************************************************************************
	// プロパティ宣言
	// ********************************************************************************

	/// <summary>
	/// 表示しているかどうか
	/// 
	///  true : 表示
	/// false : 非表示
	/// </summary>
	public bool isShow
	{
		// Both this and IsEnableControll just mirror the popup's isShow, so the window counts as
		// shown and controllable exactly while the popup is up.
		get { return popup_window.isShow; }
	}

	// ********************************************************************************
	// プログラム
	// ********************************************************************************

	/// <summary>
	/// ウェイク
	/// </summary>
	void Awake()
	{
		// Registered once for the object's lifetime; the ints the row reports are ButtonType
		// values cast to int in button_settings, and on_select_button casts them back.
		window_buttons.RegisterEvent(on_select_button);
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void Initialize()
	{
		// Hides without animation and does not call WindowFocusManager, unlike HideImmediately
		// below.
		popup_window.HideImmediately();
		back_fade.SetVisibleImmediate (false);
	}

	/// <summary>
	/// 即時非表示
	/// </summary>
	public void HideImmediately()
	{
		popup_window.HideImmediately ();
		// Besides hiding, this removes the window from the focus manager; the back fade is left as
		// it is.
		Singleton<WindowFocusManager>.Instance.CloseWindow (this);
	}

	/// <summary>
	/// 終了時のイベントを登録
	/// </summary>
	/// <param name="_callback">終了時のコールバック</param>
	public void RegisterFinishEvent(FriendWindow.FinishCallback _callback)
	{
		// Only one callback is kept, so a later call replaces the earlier receiver.
		finish_callback = _callback;
	}

	/// <summary>
	/// ウィンドウ表示
	/// </summary>
	/// <param name="_data">フレンドデータ</param>
	/// <param name="_window_type">ウィンドウタイプ</param>
	public void Show(FriendDetailData _data, WindowType _window_type)
	{
		// A null friend leaves the window as it was, without showing it or taking focus.
		if (_data == null) {
			return;
		}

		name_text.text = _data.playerName;
		// The label is the localized level prefix with the number appended, e.g. prefix text
		// followed by 35.
		level_text.text = Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.MainStatus_Lv) + _data.playerLevel;

		// ログイン状態
		login_state_image.sprite = SingletonMonoBehaviour<UIManager>.Instance.BtlSpriteManager.FriendStatusSprite (_data.friendStatus);
		// The status sprite above and the label text and color below are all chosen from the same
		// friendStatus.
		switch(_data.friendStatus){
		case LoginCondition.Logout:
			login_state_text.text = Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.Logout);
			login_state_text.color = OFFLINE_COLOR;
			break;
		case LoginCondition.LoginIdle:
			login_state_text.text = Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.Online);
			login_state_text.color = ONLINE_COLOR;
			break;
		case LoginCondition.LoginAway:
			login_state_text.text = Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.Away);
			login_state_text.color = AWAY_COLOR;
			break;
		case LoginCondition.LoginParty:
			login_state_text.text = Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.Party);
			login_state_text.color = PARTY_COLOR;
			break;
		default:
			// Any other state clears the text and leaves the label color from the previous Show.
			login_state_text.text = string.Empty;
			break;
		}


		// Only the width changes: the full width 884 is scaled by bondsCurrentExpPer, so a ratio
		// of 0.25 gives 221, while the height stays as set in the prefab.
		Vector2 _v = bonds_bar_image.rectTransform.sizeDelta;
		_v.x = MAX_BONDS_BAR_WIDTH * _data.bondsCurrentExpPer;
		bonds_bar_image.rectTransform.sizeDelta = _v;

		bonds_text.text = Singleton<TextDataManager>.Instance.GetMenuTextData (WordsAndText.MenuTextID.BondsLevel) + _data.bondsLevel;

		detail_text.text = _data.detailText;
		// A logged-out friend gets Tell and Party entries with a false flag; Mail's flag is always
		// true.
		button_settings (_data.friendStatus == LoginCondition.Logout, _window_type);


		window_buttons.SetEnable (true, true);

		popup_window.Show();

		back_fade.SetVisible (true);
		// Focus is taken last, once the popup and fade are shown; hide and HideImmediately undo it
		// with CloseWindow.
		Singleton<WindowFocusManager>.Instance.OpenWindow (this);
	}

	/// <summary>
	/// 各ボタンの表示
	/// </summary>
	/// <param name="_is_logout">ログアウト中かどうか</param>
	/// <param name="_type">ウィンドウのタイプ</param>
	private void button_settings(bool _is_logout, WindowType _type)
	{
		List<CommunityWindowButtons.ButtonParameter> _list = new List<CommunityWindowButtons.ButtonParameter>();

		// The Default type lists Mail, Tell and Party in that order; PartyOnly lists only Party.
		if (_type == WindowType.Default) {
			_list.Add (new CommunityWindowButtons.ButtonParameter ((int)ButtonType.Mail, 
				Singleton<TextDataManager>.Instance.GetChoiceText(
					WordsAndText.ChoiceTextID.SendMail), true));
			// The flag passed for Tell and Party is simply the negation of _is_logout.
			_list.Add (new CommunityWindowButtons.ButtonParameter ((int)ButtonType.Tell, 
				Singleton<TextDataManager>.Instance.GetChoiceText(
					WordsAndText.ChoiceTextID.SendTell), _is_logout ? false : true));
		}

		_list.Add(new CommunityWindowButtons.ButtonParameter((int)ButtonType.Party, 
			Singleton<TextDataManager>.Instance.GetChoiceText(
				WordsAndText.ChoiceTextID.InviteParty), _is_logout ? false : true));

		// The row is rebuilt from this list on every Show, laid out horizontally.
		window_buttons.InitializeSetting(_list.ToArray(), CommunityWindowButtons.PositionType.Horizontal);


		// The close button sits outside the row but reports ButtonType.Close through the same
		// handler, so the callback receives it like any other choice.
		close_button.SetResponse(delegate() {
			on_select_button((int)ButtonType.Close);
		});
		close_button.SetDestinationColor();
	}

	/// <summary>
	/// 非表示
	/// </summary>
	private void hide()
	{
		popup_window.Hide();
		back_fade.SetVisible(false);
		Singleton<WindowFocusManager>.Instance.CloseWindow(this);
	}

	/// <summary>
	/// ボタン選択時の処理
	/// </summary>
	/// <param name="_button_type_number">ボタンタイプ</param>
	private void on_select_button(int _button_type_number)
	{
		// Hiding comes first, so the focus manager already has this window closed before the
		// callback runs.
		hide();

		play_se_enter();

		if (finish_callback != null) {
			finish_callback.Invoke((ButtonType)_button_type_number);
		}
	}

	/// <summary>
	/// 決定音
	/// </summary>
	private void play_se_enter()
	{
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE (30002);
	}

	/// <summary>
	/// ウィンドウの優先度
	/// </summary>
	public WindowPriority Priority
	{
		get { return WindowPriority.FriendWindow; }
	}
	
	
	/// <summary>
	/// 操作可能かどうか
	/// </summary>
	public bool IsEnableControll
	{
		get { return popup_window.isShow; }
	}
	
	/// <summary>
	/// エスケープ時の処理
	/// </summary>
	public void OnEscape()
	{
		// Escape behaves exactly like pressing Close, including the sound and the callback.
		on_select_button((int)ButtonType.Close);
	}

	/// <summary>
	/// ボタン種類
	/// </summary>
	public enum ButtonType
	{
		Mail, //メール
		Tell, //Tell
		Party, //パーティ団体
		Close //閉じる
	}
	
	/// <summary>
	/// ウィンドウの種類
	/// </summary>
	public enum WindowType
	{
		Default,
		PartyOnly
	}
	
	/// <summary>
	/// 終了時に呼ばれるコールバック
	/// </summary>
	/// <param name="_button_type">押されたボタンの種類</param>
	public delegate void FinishCallback(FriendWindow.ButtonType _button_type);

	/// <summary>
	/// オンライン
	/// </summary>
	static readonly Color ONLINE_COLOR = new Color32 (70, 150, 10, 255);
	
	/// <summary>
	/// オフライン
	/// </summary>
	static readonly Color OFFLINE_COLOR = new Color32 (170, 0, 10, 255);
	
	/// <summary>
	/// 離席中
	/// </summary>
	static readonly Color AWAY_COLOR = new Color32 (125, 90, 0, 255);

	/// <summary>
	/// パーティ中
	/// </summary>
	static readonly Color PARTY_COLOR = new Color32 (0, 90, 125, 255);

}
