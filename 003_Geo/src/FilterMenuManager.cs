/*
 * Owns the chat window's filter menu. Awake builds one FilterButton for each child from Button_0
 * to Button_5 and subscribes to UIManager button events; a Select on one of those objects flips
 * that filter, and IsEnable reports the state by enum index. Start must run before visible_change
 * or TryClose, since it assigns the animation controller they use. Button animators are synced
 * only while the menu is shown.
 */
using UnityEngine;


public class FilterMenuManager : SingletonMonoBehaviour<FilterMenuManager> {

	/// <summary>
	/// Only the first MAX_FILTER entries have buttons; IsEnable treats the others as always enabled.
	/// </summary>
	public enum FILTER {
		Say,		// 通常（周辺）
		Shout,		// 叫び声
		Party,		// パーティ
		Tell,		// 個人チャット
		System,		// システム
		Guild,		// ギルドチャット
			GM,		// GM
		Warning,	// 警告
	}
	private const int MAX_FILTER = 6;

	const string str_pass_root = "ChatWindow/window/FilterMenu";
	const string str_button_pass = "/Button_";

	private GameObject gobj_filter_menu;
	private UIActiveAnimationController animation_controller;
	private bool isShow = false;

	FilterButton[] a_filter_button = new FilterButton[MAX_FILTER];

	private void Awake() {
		SetParent("UICommonManager");
		gobj_filter_menu = UIManager.FindChildObject(str_pass_root);

		for(int i = 0; i < MAX_FILTER; ++i) {
			// Button index i stands for FILTER value i, because IsEnable indexes the array with
			// the enum's integer value; every filter starts enabled.
			a_filter_button[i] = new FilterButton(str_pass_root + str_button_pass + i.ToString(), true);
		}

		SingletonMonoBehaviour<UIManager>.Instance.AddButtonEvent(on_button_event);

		isShow = false;
	}

	void Start() {
		animation_controller = gobj_filter_menu.GetComponentWithAdd<UIActiveAnimationController>();
		animation_controller.SetActiveImmediate(isShow);
	}

	void Update() {
		if(isShow) {
			for(int i = 0; i < a_filter_button.Length; ++i) {
				a_filter_button[i].Update();
			}
		}
	}

	void on_button_event(ButtonEventState _state, GameObject _gameobj, int _id) {
		SubMenuManager sub_manager = SingletonMonoBehaviour<SubMenuManager>.Instance;
		// Button events are ignored entirely while the sub menu is open.
		if(sub_manager.isOpen) { return; }

		switch(_state) {
		case ButtonEventState.Select:
			for(int i = 0; i < a_filter_button.Length; ++i) {
				FilterButton filter_button = a_filter_button[i];

				if(filter_button.gameObj != _gameobj) { continue; }

				filter_button.ChangeEnable();
				play_se_enter();
			}
			break;
		}
	}

	public void visible_change() {
		isShow = !isShow;
		animation_controller.SetActive(isShow);
	}

	public bool IsEnable(FILTER _filter) {
		if((int)_filter >= a_filter_button.Length) { return true; }
		return a_filter_button[(int)_filter].isEnable;
	}

	void play_se_enter() {
		SoundManager _sound_manager = SingletonMonoBehaviour<SoundManager>.Instance;
		_sound_manager.PlayOneShotSE(SoundManager.SE_SYS_ENTER1);
	}

	//! フィルタメニューを閉じて良ければ、閉じる
	public void TryClose() {
		if( !isShow ){ return; }
		isShow = false;
		// Unlike visible_change, closing here uses SetActiveImmediate, and it does nothing if the
		// menu is already hidden.
		animation_controller.SetActiveImmediate(isShow);
	}
}
