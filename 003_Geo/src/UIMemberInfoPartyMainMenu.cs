/*
 * Builds and updates the three party member panels on the main menu. Awake finds each panel's
 * widgets by fixed child paths and hands itself to UIBtlMemberInfoParty. Start pins the root to
 * the top-left anchor, and UpdetePartyMember assigns players to panels in list order. The
 * per-player setters then find a panel by player_id and change its HP gauge, colour or buff icon.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

class UIMemberInfoPartyMainMenu : SingletonDeletableMonoBehaviour<UIMemberInfoPartyMainMenu>{
	// 定数定義
	private const int MAX_MEMBERS = 3;

	// HP表示可能最大値
	public static int HP_GAUGE_RATIO_MAX = 100;


	// UIバー表示系
	GameObject	gobj_root;

	/// <summary>
	/// Awake joins these paths; for example path_root + path_member + "1" gives
	/// MainMenu/MemberInfo/member_1. The relative paths are then looked up under each member
	/// object.
	/// </summary>
	string		path_root		= "MainMenu/MemberInfo";		// ルートキャンバスのパス
	string		path_member		= "/member_";					// メンバー枠の接頭語
	string		path_relative_hp_gauge	= "base/gauge_hp";		// HPオーバーレイ
	string		path_relative_text_name	= "base/name";			// 名前
	string		path_relative_bar_color	= "base/color_bar";		// 通常状態時の枠ライン
	string		path_buff_icon_base   = "BuffIcon/base";		//	バフアイコンベース
	string		path_buff_icon_main   = "BuffIcon/image_main";	//	バフアイコンメイン
	string		path_buff_icon_sub    = "BuffIcon/image_sub";	//	バフアイコンサブ

	UIBtlMemberInfoParty.Panel[] a_members = new UIBtlMemberInfoParty.Panel[MAX_MEMBERS];			// パーティメンバー枠


	// 表示情報
	List<UIBtlMemberInfoParty.PlayerInfo> player_info_list = new List<UIBtlMemberInfoParty.PlayerInfo>();		// 最新のパーティメンバー情報


	// パーティメンバ情報						
	Vector3 pos_member_info_root = new Vector3(117.0f, -302.0f, 0.0f);					// ゲージキャンバスの左上基準の位置


	/* 初期化処理 */
	void Awake(){
		// 親を設定
		SetParent("MainMenuManager");

		// ====== メンバー情報の初期化 ======
		gobj_root = UIManager.FindChildObject( path_root);


		for(int i=0; i<MAX_MEMBERS; ++i){
			// Panels are numbered from 1 in the hierarchy but stored from index 0, so a_members[0]
			// wraps member_1. Every path must exist in the hierarchy, since the lookups are used
			// directly.
			string path = path_root + path_member + (i+1).ToString();
			GameObject gobj = UIManager.FindChildObject( path );

			a_members[i] = new UIBtlMemberInfoParty.Panel(
				gobj,
				gobj.transform.Find( path_relative_hp_gauge).GetComponent<RectTransform>(),
				gobj.transform.Find( path_relative_text_name).GetComponent<Text>(),
				gobj.transform.Find( path_relative_bar_color).GetComponent<Image>(),
				gobj.transform.Find( path_buff_icon_base  ).GetComponent<Image>(),
				gobj.transform.Find( path_buff_icon_main  ).GetComponent<Image>(),
				gobj.transform.Find( path_buff_icon_sub   ).GetComponent<Image>()
			);
		}

		// Registration comes after all three panels are built.
		SingletonMonoBehaviour<UIBtlMemberInfoParty>.Instance.StartMainMenu(this);
	}


	/* 開始処理 */
	void Start(){
		// Rootの設定
		UIManager.Instance.UpdateRootUIScale();

		// パーティメンバー情報の初期配置を設定
		if( null != gobj_root){
			// Places the root at the top-left anchor offset by pos_member_info_root, that is, 117
			// units right and 302 down.
			gobj_root.transform.localPosition = UIManager.AnchorPosition(AnchorHoriz.Left, AnchorVert.Top) + pos_member_info_root;
		}

	}


	/* 更新処理 */
	void Update(){
	}


	/*! パーティメンバーの情報を更新する
	*	ソート済みの情報で更新する
	(全体で一度実行するとよい)
	*/
	public void UpdetePartyMember( List<UIBtlMemberInfoParty.PlayerInfo> _src_player_info_list){
		// Taking a copy keeps later changes to the caller's list from affecting player_info_list.
		// An empty list hides the whole root.
		player_info_list = new List<UIBtlMemberInfoParty.PlayerInfo>( _src_player_info_list);

		if( player_info_list.Count > 0 ){
			gobj_root.SetActive( true);
		}else{
			gobj_root.SetActive( false);
		}

		// Panel i shows player i while i is below Count. For example, two players show panels 0
		// and 1 and hide panel 2 with null info, and players past the third are not shown.
		for( int i=0; i<a_members.Length; ++i){
			if( i < player_info_list.Count ){
				// 表示要素
				a_members[i].SetActiveWithInfo( true, player_info_list[i]);
			}else{
				a_members[i].SetActiveWithInfo( false, null);
			}
		}
	}


	/*! メンバーのHPゲージを設定する
	(各プレイヤーのHPゲージ進捗が更新される度に呼ぶとよい)
	*/
	public void SetPlayerHpGauge( int _player_id, int _gauge_width){
		// Linear search by player_id: only the first matching panel changes, and an unknown id
		// does nothing. SetPanelColor and DispBuffIcon follow the same pattern.
		for( int i=0; i<a_members.Length; ++i){
			if( a_members[i].player_id == _player_id){
				a_members[i].SetHitPointGauge( _gauge_width);
				return;
			}
		}
	}


	public void SetPanelColor( int _player_id, Color _color){
		for( int i=0; i<a_members.Length; ++i){
			if( a_members[i].player_id == _player_id){
				// Colours the Image on the panel's root object itself.
				a_members[i].member_root.GetComponent<Image>().color = _color;
				return;
			}
		}
	}

	public void DispBuffIcon( int _player_id , BuffParameter _parameter){
		for( int i=0; i<a_members.Length; ++i){
			if( a_members[i].player_id == _player_id){
				a_members[i].SetBuff( _parameter);
				return;
			}
		}
	}

	public void OnDestroy(){
	}

}
