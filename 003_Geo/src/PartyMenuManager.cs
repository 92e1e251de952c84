/*
 * Owns the party menu popup. The first Open loads the menu prefab asynchronously, builds the UI
 * wrapper objects over the instance, and then creates a controller that matches the player's party
 * position. While the window is shown, Update passes each frame to that controller, or closes the
 * menu when the controller asks. The close button, a controller request and SubMenuManager all end
 * in finalize, which hides every panel, ends the controller and drops it. Event passes party
 * events to whichever controller is current.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PartyMenuManager : SingletonMonoBehaviour<PartyMenuManager> {
	/*===============================================================*/
	/* CONST */
	const string PATH_ROOT = "SubMenu/PartyMenu";
	/// <summary>
	/// Name of the UI object that the prefab instance is parented under.
	/// </summary>
	const string PATH_CLONE = "SubMenu";
	const string PATH_PREFAB = "Prefabs/SubMenu/PartyMenu";
	const string PATH_TITLE = "Title";
	const string PATH_TEXT = "/Text";
	const string PATH_CLOSE = "/Close";

	/* プロパティ */
	public bool isOpen { get; private set; }
	/* メンバ */
	GameObject root_gameobject;
	PopUpWindow window;
	CommonButton button_close;
	// 編成
	PartyMenuUiFormation party_menu_ui_formation;
	PartyMenuUiRecruitment party_menu_ui_recruitment;
	// タブ
	PartyMenuUiTabList party_menu_ui_tab_list;
	PartyMenuUiUserSetting party_menu_ui_user_setting;
	// 募集タブ
	PartyMenuUiRecruitmentTabList party_menu_ui_recruitment_tab_list;
	PartyMenuUiRecruitmentRecruit party_menu_ui_recruitment_recruit;
	PartyMenuUiRecruitmentList party_menu_ui_recruitment_list;
	PartyMenuUiRecruitmentWindow party_menu_ui_recruitment_window;
	PartyMenuUiRecruitmentFind party_menu_ui_recruitment_find;
	PartyMenuUiUserSetting party_menu_ui_setting;

	PartyMenuControllerBase controller;

	/// <summary>
	/// prefab_load_finish and is_enable_manager become true together at the end of
	/// load_object_callback. loading is true only while the prefab request is pending.
	/// </summary>
	bool prefab_load_finish;
	bool is_enable_manager;
	bool loading;
	int guest_number;

	/* オーバーライド関数 */
	private void Awake(){
		SetParent( "SubMenuManager" );
	}
	/// <summary>
	/// Instantiates the menu prefab under the SubMenu UI object and builds all the panel wrappers
	/// on that one instance. If SubMenu is not found, it returns early and prefab_load_finish stays
	/// false.
	/// </summary>
	private void load_object_callback( ResourceHolder _load_object, int _kickback_id ){
		GameObject load_object = ResourceHolder.GetResource<GameObject>( _load_object );
		GameObject clone_object;
		clone_object = UIManager.FindChildObject( PATH_CLONE );
		if( clone_object == null ){
			return;
		}
		root_gameobject = GameObject.Instantiate( load_object );
		root_gameobject.transform.localPosition = Vector2.zero;
		root_gameobject.transform.position = Vector3.zero;
		// With worldPositionStays false, the local transform values are kept relative to the new
		// parent.
		root_gameobject.transform.SetParent( clone_object.transform, false );
		// インスタンスを取得
		GameObject child_object;
		child_object = find_child_object( PATH_TITLE );
		child_object = find_child_object( PATH_TITLE + PATH_CLOSE );
		button_close = child_object.GetComponent<CommonButton>();
		button_close.SetResponse( callback_button_close );
		// サブメニューへ登録
		SingletonMonoBehaviour<SubMenuManager>.Instance.RegisterInitialize( this.exit_window );
		SingletonMonoBehaviour<SubMenuManager>.Instance.RegisterFinalize( this.exit_window );
		// テキストを表示
		child_object = find_child_object( PATH_TITLE + PATH_TEXT );
		child_object.GetComponent<Text>().text = Singleton<TextDataManager>.Instance.GetPartyMenuTextData( WordsAndText.PartyMenuID.CommonParty );
		party_menu_ui_recruitment = new PartyMenuUiRecruitment( root_gameobject );
		party_menu_ui_formation = new PartyMenuUiFormation( root_gameobject );
		party_menu_ui_tab_list = new PartyMenuUiTabList( root_gameobject );
		party_menu_ui_user_setting = new PartyMenuUiUserSetting( root_gameobject );
		// 募集タブ
		party_menu_ui_recruitment_tab_list = new PartyMenuUiRecruitmentTabList( root_gameobject );
		party_menu_ui_recruitment_recruit = new PartyMenuUiRecruitmentRecruit( root_gameobject );
		party_menu_ui_recruitment_list = new PartyMenuUiRecruitmentList( root_gameobject );
		party_menu_ui_recruitment_window = new PartyMenuUiRecruitmentWindow( root_gameobject );
		party_menu_ui_recruitment_find = new PartyMenuUiRecruitmentFind( root_gameobject );

		// A second PartyMenuUiUserSetting over the same root. This instance is the one handed to
		// the controllers, while party_menu_ui_user_setting is the one hidden in Open and
		// finalize.
		party_menu_ui_setting = new PartyMenuUiUserSetting( root_gameobject );
		window = root_gameobject.GetComponentWithAdd<PopUpWindow>();
		// The root stays hidden until Open activates it. The SelectList child is switched off here
		// and is not turned back on by this class.
		root_gameobject.SetActive( false );
		root_gameobject.transform.Find("SelectList").gameObject.SetActive(false);
		prefab_load_finish = true;
		is_enable_manager = true;
	}
	GameObject find_child_object( string _path ){
		Transform child_transform;
		// Paths are relative to the menu root. Transform.Find returns null for a missing path, so
		// the .gameObject access below throws in that case.
		child_transform = root_gameobject.transform.Find( _path );
		GameObject child_object = child_transform.gameObject;
		return child_object;
	}
	/* 関数 */
	public void Open( PartyManager.Position _my_position, bool _is_recruit ){
		// A call while the prefab is loading is dropped. The first call starts the load, and the
		// load callback calls Open again with the same arguments.
		if( loading ){
			return;
		}
		// isOpen is set before the remaining guards, so it stays true even if the call then
		// returns early.
		isOpen = true;
		if( !prefab_load_finish ){
			loading = true;
			Singleton<ResourceManager>.Instance.LoadResourceAsync<GameObject>(PATH_PREFAB, 0, (ResourceHolder _load_object, int _kickback_id) => {
				this.load_object_callback( _load_object, _kickback_id);
				loading = false;
				this.Open(_my_position, _is_recruit);
			}, ResourceManager.ResourceLocation.Auto);
			return;
		}
		if( !is_enable_manager ){
			return;
		}
		// Opening while the window is already shown does nothing, so the current controller is
		// kept.
		if( window.isShow ){
			return;
		}
		if( !root_gameobject.activeSelf ){
			root_gameobject.SetActive( true );
		}
		// 40番の状態を非表示にする
		party_menu_ui_recruitment.AllHide();
		party_menu_ui_formation.AllHide();
		// 41番の状態を非表示にする
		party_menu_ui_tab_list.AllHide();
		party_menu_ui_user_setting.AllHide();
		// 42番の状態を非表示にする
		party_menu_ui_recruitment_tab_list.AllHide();
		party_menu_ui_recruitment_recruit.AllHide();
		party_menu_ui_recruitment_list.AllHide();
		party_menu_ui_recruitment_find.AllHide();
		party_menu_ui_recruitment_window.AllHide();
		// NonMember and Leader get the full set of recruitment panels plus _is_recruit, while
		// Guest gets four panels. Any other position builds no controller here, yet the window
		// still opens.
		switch( _my_position ){
			case PartyManager.Position.NonMember:
				GameObject child_object;
				child_object = find_child_object( PATH_TITLE + PATH_TEXT );
				child_object.GetComponent<Text>().text = Singleton<TextDataManager>.Instance.GetPartyMenuTextData( WordsAndText.PartyMenuID.CommonParty );
				controller = new PartyMenuControllerNonMember( 
					_is_recruit,
					party_menu_ui_tab_list,
					party_menu_ui_formation,
					party_menu_ui_recruitment,
					party_menu_ui_recruitment_tab_list,
					party_menu_ui_recruitment_recruit,
					party_menu_ui_recruitment_list,
					party_menu_ui_recruitment_window,
					party_menu_ui_recruitment_find,
					party_menu_ui_setting
				);
				controller.Start();
				break;
			case PartyManager.Position.Leader:
				child_object = find_child_object( PATH_TITLE + PATH_TEXT );
				child_object.GetComponent<Text>().text = Singleton<TextDataManager>.Instance.GetPartyMenuTextData( WordsAndText.PartyMenuID.MenuPartyLeader );
				controller = new PartyMenuControllerLeader( 
					_is_recruit,
					party_menu_ui_tab_list,
					party_menu_ui_formation,
					party_menu_ui_recruitment,
					party_menu_ui_recruitment_tab_list,
					party_menu_ui_recruitment_recruit,
					party_menu_ui_recruitment_list,
					party_menu_ui_recruitment_window,
					party_menu_ui_recruitment_find,
					party_menu_ui_setting
				);
				controller.Start();
				break;
			case PartyManager.Position.Guest:
				child_object = find_child_object( PATH_TITLE + PATH_TEXT );
				child_object.GetComponent<Text>().text = Singleton<TextDataManager>.Instance.GetPartyMenuTextData( WordsAndText.PartyMenuID.MenuPartyGuest );
				controller = new PartyMenuControllerGuest( party_menu_ui_tab_list, party_menu_ui_formation, party_menu_ui_recruitment, party_menu_ui_setting );
				controller.Start();
				break;
		}
		window.Show();
		SingletonMonoBehaviour<SubMenuManager>.Instance.SetUpPopWindow( true );
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE( SoundManager.SE_SYS_WINDOW1 );
	}
	/// <summary>
	/// Acts only while the window is shown, so repeated SubMenuManager calls do nothing when the
	/// menu is closed. It uses HideImmediately and, unlike close_menu, neither plays a sound nor
	/// calls SetUpPopWindow(false).
	/// </summary>
	private void exit_window(){
		if( window == null ){
			return;
		}
		if( window.isShow == false ){
			return;
		}
		window.HideImmediately();
		this.finalize ();
	}
	/* coroutine */
	IEnumerator Start(){
		// テキスト読み込みまで待ち
		while( !Singleton<TextDataManager>.Instance.isReady ){
			// Yields one frame per check until TextDataManager is ready.
			yield return null;
		}
		// プレハブ読み込みまで待ち
		while( ! prefab_load_finish ){
			// prefab_load_finish is set only by the load that the first Open starts, so this loop
			// keeps waiting until the menu has been opened once.
			yield return null;
		}
		if( root_gameobject == null ){
			yield return null;
		}
	}
	/* 関数：コールバック:ボタン */
	void callback_button_close(){
		close_menu();
		// The close button's response is attached again after closing, so the button works when
		// the menu is next opened.
		button_close.SetResponse( callback_button_close );
	}
	/* 関数 */
	void close_menu(){
		window.Hide();
		SingletonMonoBehaviour<SubMenuManager>.Instance.SetUpPopWindow( false );
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE( SoundManager.SE_SYS_ENTER1 );
		this.finalize();
	}
	void Update(){
		// window is assigned in the same load step that sets is_enable_manager, so this check must
		// run before window is touched.
		if( !is_enable_manager ){
			return;
		}
		if( !window.isShow ){
			return;
		}
		if( controller != null ){
			// A close request is checked before the controller's Update, so the controller gets no
			// Update on the frame the menu closes.
			if( controller.IsClosePartyMenu() ){
				close_menu();
			}else{
			controller.Update();
			}
		}
	}
	public void Event( PartyManager.Event _event ){
		if( controller != null ){
			// Events reach the controller only while one exists.
			controller.Event( _event );
			switch( _event ){
			case PartyManager.Event.Found:
				break;
			case PartyManager.Event.Release:
				break;
			}
		}
	}
	/// <summary>
	/// Common end of every close path: hides the same panels Open hides, then calls End on the
	/// controller and drops it.
	/// </summary>
	void finalize(){
		party_menu_ui_recruitment.AllHide();
		party_menu_ui_formation.AllHide();
		// 41番の状態を非表示にする
		party_menu_ui_tab_list.AllHide();
		party_menu_ui_user_setting.AllHide();
		// 42番の状態を非表示にする
		party_menu_ui_recruitment_tab_list.AllHide();
		party_menu_ui_recruitment_recruit.AllHide();
		party_menu_ui_recruitment_list.AllHide();
		party_menu_ui_recruitment_find.AllHide();
		party_menu_ui_recruitment_window.AllHide();
		if( controller != null ){
			controller.End();
		}
		controller = null;
		isOpen = false;
	}
}
