/*
 * Keeps the client's current party roster, reacts to each roster change, and runs the multi-step
 * flow by which this player joins another player's party. SetPartyMembers is the only place the
 * roster is replaced: it diffs the new list against the old one by PlayerId, then updates
 * recruiting state, the menu and order managers, minimap icons, field reactions and party chat in
 * a fixed order. The join flow stores its request in the guest_invite_party_* fields and resolves
 * the leader's server, by lookup when none is given. It then queues GuestInvitePartyState steps
 * that Update runs one at a time while permitted, and it stops at the first error. After a
 * relogin, the member-list request is replayed through the send_state machine before OrderManager
 * is asked to relogin.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

using Geo;
using Geo.Common;
using Geo.Common.Packet;
using Geo.Common.GameParameter;
using Geo.Client;
using Geo.Client.Comm;
using Geo.Assets.Scripts.Comm;

public class PartyManager : SingletonMonoBehaviour<PartyManager> {
	//=========================================================================
	#region // Const/Enum
	//パーティ参加時に自動で送信するメッセージのウェイト時間
	private const float SEND_AUTO_MESSAGE_WAIT_TIME = 0.1f;
	//send_state
	private enum SendState
	{
		None,
		Comeback_Send,
		Comeback_SendWait,
	}

	public enum Purpose
	{
		None,
		Default,
		Level,
		Item,
		Talk,
		Friend,
		Event,
		Rare,
		Max,
	}

	//パーティでのポジション(位置)
	public enum Position
	{
		/// <summary>
		/// GetMyPosition derives these from list order: an empty roster is NonMember, the member at
		/// index 0 is the Leader, and everyone else is a Guest.
		/// </summary>
		NonMember,
		Leader,
		Guest,
	}

	//イベント
	public enum Event
	{
		/// <summary>
		/// event_to_manager raises Found when the roster goes from empty to non-empty and Release
		/// when it becomes empty. It raises UpdateMember after every update that leaves members in
		/// the roster.
		/// </summary>
		Found,
		Release,
		UpdateMember,
	}
    public enum GuestInviteResult
    {
        /// <summary>
        /// Reported once per join flow, through the stored result callback.
        /// </summary>
        Success,
        Error,
    }
	#endregion
	//=========================================================================
	#region // フィールド/プロパティ
	private bool is_exec_event;
	/// <summary>
	/// Drives the relogin member-list request. ComebackReq sets Comeback_Send, the next Update
	/// moves it to Comeback_SendWait and sends, and the reply callback returns it to None.
	/// </summary>
	private SendState send_state;
	/// <summary>
	/// Runs only after a reply that yields a member array; failed replies reset send_state without
	/// calling it.
	/// </summary>
	private Action comeback_req_finish;

	/// <summary>
	/// Server order matters here. GetMyPosition, GetLeaderFieldJump and set_chat_message treat
	/// index 0 as the leader, and positions 0 to 3 pick the minimap icon type.
	/// </summary>
	private List<IPartyMember> party_member_list = new List<IPartyMember>();
	/// <summary>
	/// Returns the live list. SetPartyMembers swaps in a new list object, so a reference kept from
	/// here does not see later rosters.
	/// </summary>
	public List<IPartyMember> partyMember { get { return party_member_list; }}

	/// <summary>
	/// Set by every roster update and by SetRecruit. Cleared by ResetRecruit, which
	/// exec_party_members calls when the party empties or is newly formed.
	/// </summary>
	public String Password { get; private set; }

	//リーダーが私のパーティメンバ情報）
	public List<IPartyMember> partyMemberMyTop {
		get {
			// Works on a copy, so callers may reorder it freely. The leader is moved to the front
			// first, then this player's entry is moved in front of it. With [A(leader), B, C] and
			// this player C the result is [C, A, B]; when this player leads, the order is
			// unchanged.
			var list = new List<IPartyMember>(partyMember);

			if (0 < list.Count) {
				int leader_player_id = list[0].PlayerId;
				IPartyMember leader_data = list.Find((IPartyMember _a)=> { return (_a.PlayerId == leader_player_id); });
				if (null != leader_data) {
					list.Remove(leader_data);
					list.Insert(0, leader_data);
				}

				int my_player_id = SingletonMonoBehaviour<GameManager>.Instance.controlPlayerId;
				IPartyMember my_data = list.Find((IPartyMember _a)=> { return (_a.PlayerId == my_player_id); });
				if (null != my_data) {
					list.Remove(my_data);
					list.Insert(0, my_data);
				}
			}

			return list;
		}
	}

	public Boolean isExist { get { return (0 < party_member_list.Count); } }

	public void SetRecruit(String _password) {
		Password = _password;
	}

	public void ResetRecruit() {
		Password = null;
	}

	/// <summary>
	/// True only after a field entry accepted through InviteJumpFieldIdMenu succeeds, and until
	/// ResetFieldJump is called.
	/// </summary>
	public Boolean isFieldJumpRequest { get { return (jumpFieldId != FieldId.InvalidFieldId); } }

	public FieldId jumpFieldId { get; private set; }
	public void ResetFieldJump() {
		jumpFieldId = FieldId.InvalidFieldId;
	}
	#endregion
	//=========================================================================
	#region // UnityCallback
	void Awake() {
		base.SetParent("GameManager");
		// Starts with no pending jump, so isFieldJumpRequest reads false until a jump succeeds.
		ResetFieldJump();
		// Every successful relogin resyncs the roster through on_relogin.
		SingletonMonoBehaviour<NetworkManager>.Instance.onSucceededReLogin += on_relogin;
	}
	
	void Start () {
		
	}

	void Update () {
		// The guest join queue advances only while permitted; to_main_menu clears the permit
		// partway through a flow.
		if (is_update_guest_invite_party_state) {
			update_guest_invite_party_state();
		}
		update_send_state();
	}
	#endregion
	//=========================================================================
	#region // パブリック
	
	public void ComebackReq(Action _finish) {
		// Only arms the request, which is sent on the next Update. _finish is stored rather than
		// queued, so a later call replaces it.
		comeback_req_finish = _finish;
		send_state = SendState.Comeback_Send;
	}
	#endregion
	//=========================================================================
	#region // プライベート
	void update_send_state() {
		switch (send_state) {
		case SendState.Comeback_Send:
			// Moved to the wait state before sending, so later frames do not send again while the
			// reply is pending.
			send_state = SendState.Comeback_SendWait;
			update_state_send_comeback();
			break;
		default:
			break;
		}
	}

	void update_state_send_comeback() {
		// Any failed step returns to None without calling comeback_req_finish. Only a full member
		// array is applied, with chat messages enabled, before the callback runs.
		SingletonDeletable<PartyCommManager>.Instance.RequestMemberList((PartyRes _packet_member_list)=>{
			if (null == _packet_member_list) {
				send_state = SendState.None;
				return;
			}
			PartyMemberListRes packet = _packet_member_list.CreatePartyPacket<PartyMemberListRes>();
			if (null == packet) {
				send_state = SendState.None;
				return;
			}
			IPartyMember[] party_member_array = packet.CreatePartyList();
			String password = null;
			// A reply without a member array ends the request like the other failed replies.
			if (null == party_member_array) {
				send_state = SendState.None;
				return;
			}
			password = packet.Password;
			
			// Goes through SetPartyMembers so the usual diff, UI and chat handling runs for the
			// restored roster.
			SingletonMonoBehaviour<PartyManager>.Instance.SetPartyMembers(party_member_array, password, true);

			send_state = SendState.None;
			comeback_req_finish();
		});
	}
	#endregion
	//=========================================================================
	#region // 接続系

	void on_relogin() {
		// OrderManager's relogin request waits until the roster has been restored.
		SingletonMonoBehaviour<PartyManager>.Instance.ComebackReq(()=>{
			SingletonMonoBehaviour<OrderManager>.Instance.ReloginReq();
		});
	}

	//チュートリアル終了でチュートリアル用パーティを抜ける
	public void TutorialClear(Action _finish_success, Action _finish_fail) {
		// Success is reported once a PartyLeaveRes can be built from the reply. A null reply or
		// packet goes to _finish_fail, and either callback may be null.
		SingletonDeletable<PartyCommManager>.Instance.LeaveRequest((PartyRes _packet)=>{
			if (null == _packet) {
				if (null != _finish_fail) {
					_finish_fail();
				}
				return;
			}
			PartyLeaveRes packet = _packet.CreatePartyPacket<PartyLeaveRes>();
			if (null == packet) {
				if (null != _finish_fail) {
					_finish_fail();
				}
				return;
			}

			if (null != _finish_success) {
				_finish_success();
			}
		});
	}
	#endregion
	//=========================================================================
	#region // パーティメンバ管理
	public void SetPartyMembers(IPartyMember[] _a_party_member, String _password, Boolean _chat) {
		// Both lists are copied first, so the diff compares the new roster with the roster as it
		// was before this call.
		List<IPartyMember> member_list		= new List<IPartyMember>();
		List<IPartyMember> before_list		= new List<IPartyMember>(party_member_list);
		member_list.AddRange(_a_party_member);
		// Stored before exec_party_members runs, and that method clears it again when the party
		// empties or is newly formed. A first roster therefore never keeps the received password.
		Password = _password;

		//差分を調べて、参加しました退室しましたメッセージを流す
		#region // 差分を調べてパーティ参加、離脱処理をする
		List<IPartyMember> invite_list = new List<IPartyMember>();
		List<IPartyMember> leave_list = new List<IPartyMember>();

		// Members are matched by PlayerId only. With a before roster [A, B] and a new roster [A,
		// C], invite_list gets C and leave_list gets B, while A, present in both, lands in
		// neither.
		foreach(IPartyMember _member in member_list) {
			if (null == before_list.Find((IPartyMember _before_member )=>{ return (_before_member.PlayerId == _member.PlayerId); } )) {
				invite_list.Add(_member);
			}
		}
		
		foreach(IPartyMember _before_member in before_list) {
			if (null == member_list.Find((IPartyMember _member )=>{ return (_before_member.PlayerId == _member.PlayerId); } )) {
				leave_list.Add(_before_member);
			}
		}
		#endregion

		exec_party_members(member_list, before_list);
		// Replaced before the icon and chat steps below, because GetPlayerIconType and partyMember
		// read this field and must see the new roster.
		party_member_list = member_list;
		// Notifies PartyMenuManager and OrderManager of formation, release or member updates.
		event_to_manager(member_list, before_list);

		if (UIBtlMemberInfoParty.IsEntity) {
			UIBtlMemberInfoParty.Instance.SetPartyMembers(member_list);
		}

		// Leavers get their icons rebuilt against the new roster, so someone no longer listed
		// falls back to OtherPlayer (or OwnPlayer for this player once no party remains). Joiners
		// get the icon for their new position.
		reset_player_icon_type(invite_list, leave_list);

		//フィールド上のパーティリアクション
		for (int i = 0; i < invite_list.Count; ++i) {
			// Only joiners that have a controller on the current field play the join reaction.
			FieldObjectId field_object_id = FieldObjectId.CreateFieldObjectIdFromPlayerId(invite_list[i].PlayerId);
			PlayerController player_controller = SingletonDeletableMonoBehaviour<FieldPlayerManager>.Instance.PlayerControllerFromFieldObjectId(field_object_id);
			if (null != player_controller) {
				player_controller.OnPartyJoin();
			}
		}

		//チャット
		if (0 < partyMember.Count) {
			// The party chat channel follows whether any roster is held after this update.
			SingletonMonoBehaviour<UICommonChatWindow>.Instance.ActivateChat(ChatType.Party);
		} else {
			SingletonMonoBehaviour<UICommonChatWindow>.Instance.DeactivateChat(ChatType.Party);
		}

		// Join, leave and release messages are written only when _chat is set; the roster, icons
		// and managers update either way.
		if (_chat) {
			set_chat_message(member_list, before_list, invite_list, leave_list);
		}
	}

	/// <summary>
	/// Each icon is removed and recreated rather than changed in place, leavers first and then
	/// joiners. The type comes from GetPlayerIconType, which reads the already replaced
	/// party_member_list.
	/// </summary>
	void reset_player_icon_type(List<IPartyMember> _invite_member_list, List<IPartyMember> _leave_member_list) {
		//離脱者はタイプをanothersにして差し戻す
		foreach(IPartyMember _leave_member in _leave_member_list) {
			FieldObjectId field_object_id = FieldObjectId.CreateFieldObjectIdFromPlayerId(_leave_member.PlayerId);
			SingletonMonoBehaviour<UIBtlMinimap>.Instance.RemovePlayerIcon(field_object_id);
			SingletonMonoBehaviour<UIBtlMinimap>.Instance.CreatePlayerIcon(field_object_id, SingletonMonoBehaviour<PartyManager>.Instance.GetPlayerIconType(_leave_member.PlayerId));
		}
		
		foreach(IPartyMember _invite_member in _invite_member_list) {
			FieldObjectId field_object_id = FieldObjectId.CreateFieldObjectIdFromPlayerId(_invite_member.PlayerId);
			SingletonMonoBehaviour<UIBtlMinimap>.Instance.RemovePlayerIcon(field_object_id);
			SingletonMonoBehaviour<UIBtlMinimap>.Instance.CreatePlayerIcon(field_object_id, SingletonMonoBehaviour<PartyManager>.Instance.GetPlayerIconType(_invite_member.PlayerId));
		}
	}

	/// <summary>
	/// Both branches clear the recruit password: when the new roster is empty, and when a party
	/// appears from nothing. A roster change within an existing party keeps the password.
	/// </summary>
	void exec_party_members(List<IPartyMember> _member_list, List<IPartyMember> _before_list) {
		if (0 == _member_list.Count) {
			ResetRecruit();
		} else if (0 == _before_list.Count && 0 < _member_list.Count) {
			ResetRecruit();
		}
	}

	/// <summary>
	/// Chooses one of three message sets. An empty new roster reports a release only if there was a
	/// roster before. A first roster where this player is not at index 0 is treated as joining
	/// someone's party, and the per-member messages are skipped. Otherwise each joiner except this
	/// player and each leaver gets a line.
	/// </summary>
	void set_chat_message(List<IPartyMember> _member_list, List<IPartyMember> _before_list, List<IPartyMember> _invite_member_list, List<IPartyMember> _leave_member_list) {
		if (0 == _member_list.Count) {
			//全員出た
			if (0 < _before_list.Count) {
				SingletonMonoBehaviour<ChatTextManager>.Instance.AddText( Singleton<TextDataManager>.Instance.GetPartyMenuTextData(WordsAndText.PartyMenuID.ChatRelease) , FilterMenuManager.FILTER.System);
			}
			return;
		}

		int my_player_id = SingletonMonoBehaviour<GameManager>.Instance.controlPlayerId;

		//私が入った
		if (0 == _before_list.Count && my_player_id != _member_list[0].PlayerId) {
			SingletonMonoBehaviour<ChatTextManager>.Instance.AddText( string.Format(Singleton<TextDataManager>.Instance.GetPartyMenuTextData(WordsAndText.PartyMenuID.ChatMyJoin), _member_list[0].PlayerName) , FilterMenuManager.FILTER.System);

			if (SingletonMonoBehaviour<OrderManager>.Instance.isEnable) {
				SingletonMonoBehaviour<ChatTextManager>.Instance.AddText( Singleton<TextDataManager>.Instance.GetPartyMenuTextData(WordsAndText.PartyMenuID.ChatOrderRreceive) , FilterMenuManager.FILTER.System);
			}

			StartCoroutine(send_auto_message());
			return;
		}

		//誰かが近づいた
		foreach(IPartyMember _member in _invite_member_list) {
			if (_member.PlayerId == my_player_id) {
				continue;
			}
			
			// The format receives the member's name, the new member count and 4, the same
			// full-party size that isLockRecruit checks.
			SingletonMonoBehaviour<ChatTextManager>.Instance.AddText( string.Format(Singleton<TextDataManager>.Instance.GetPartyMenuTextData(WordsAndText.PartyMenuID.ChatAnyoneJoin), _member.PlayerName, _member_list.Count, 4) , FilterMenuManager.FILTER.System);
		}
		
		//誰かが離れた
		foreach(IPartyMember _member in _leave_member_list) {
			if (_member.PlayerId == my_player_id) {
				//私が離れた
				SingletonMonoBehaviour<ChatTextManager>.Instance.AddText( Singleton<TextDataManager>.Instance.GetPartyMenuTextData(WordsAndText.PartyMenuID.ChatMyLeave) , FilterMenuManager.FILTER.System);
			} else {
				SingletonMonoBehaviour<ChatTextManager>.Instance.AddText( string.Format(Singleton<TextDataManager>.Instance.GetPartyMenuTextData(WordsAndText.PartyMenuID.ChatAnyoneLeave), _member.PlayerName, _member_list.Count, 4) , FilterMenuManager.FILTER.System);
			}
		}
	}
	
	/// <summary>
	/// Waits briefly, then sends the stored auto message on the party channel. The current speech
	/// channel is saved and restored afterwards, so the player's chosen channel is not left on
	/// Party.
	/// </summary>
	IEnumerator send_auto_message() {
		yield return new WaitForSeconds(SEND_AUTO_MESSAGE_WAIT_TIME);
		
		ChatType type = ChatCommManager.Instance.SpeechChatType;
		ChatCommManager.Instance.SelectSpeechChatType(ChatType.Party);
		
		Singleton<ChatCommManager>.Instance.SendChat(Singleton<PlayerPrefsManager>.Instance.GetPartyData_AutoMessage(), 0);
		
		ChatCommManager.Instance.SelectSpeechChatType(type);
	}

	/// <summary>
	/// Found is raised only on empty-to-non-empty and Release only on non-empty-to-empty.
	/// UpdateMember goes to OrderManager after every update that leaves members, including the
	/// update that raised Found.
	/// </summary>
	void event_to_manager(List<IPartyMember> _member_list, List<IPartyMember> _before_list) {
		if (0 < _member_list.Count && 0 == _before_list.Count && null != PartyMenuManager.Instance) {
			PartyMenuManager.Instance.Event(Event.Found);
		}
		if (0 == _member_list.Count && 0 < _before_list.Count) {
			if (null != PartyMenuManager.Instance) {
				PartyMenuManager.Instance.Event(Event.Release);
			}
			if (null != OrderManager.Instance) {
				OrderManager.Instance.PartyEvent(Event.Release);
			}
		}
		if (0 < _member_list.Count) {
			OrderManager.Instance.PartyEvent(Event.UpdateMember);
		}
	}

	//自分の位置取得
	public Position GetMyPosition() {
		if (0 == party_member_list.Count) {
			return Position.NonMember;
		}

		int my_player_id = SingletonMonoBehaviour<GameManager>.Instance.controlPlayerId;

		if (party_member_list[0].PlayerId == my_player_id) {
			return Position.Leader;
		}
		
		//誰かのゲスト状態
		return Position.Guest;
	}


	//メンバHP変更
	public void SetMemberHp(Int32 _player_id, float _hp) {
		// Updates for players outside the current roster are dropped. The value goes only to the
		// battle member panel, when it exists, and nothing is stored here.
		IPartyMember find_member = party_member_list.Find((IPartyMember _party_member)=>{ return (_party_member.PlayerId == _player_id); });
		if (null == find_member) {
			return;
		}
		
		if (UIBtlMemberInfoParty.IsEntity) {
			UIBtlMemberInfoParty.Instance.SetPlayerHp(_player_id, _hp);
		}
	}
	
	//メンババフ変更
	public void SetMemberBuff(Int32 _player_id, BuffEvent _buff) {
		IPartyMember find_member = party_member_list.Find((IPartyMember _party_member)=>{ return (_party_member.PlayerId == _player_id); });
		if (null == find_member) {
			return;
		}
		
		if (UIBtlMemberInfoParty.IsEntity) {
			UIBtlMemberInfoParty.Instance.SetPlayerBuff(_player_id, _buff);
		}
	}
	
	//メンバ救援待機時間変更
	public void SetMemberLinkAidWaitTime(Int32 _player_id, float _time) {
		IPartyMember find_member = party_member_list.Find((IPartyMember _party_member)=>{ return (_party_member.PlayerId == _player_id); });
		if (null == find_member) {
			return;
		}
		
		if (UIBtlMemberInfoParty.IsEntity) {
			UIBtlMemberInfoParty.Instance.SetPlayerLinkAidWaitTime(_player_id, _time);
		}
	}
	#endregion
	//=========================================================================
	#region // フィールド移動
	public Boolean GetLeaderFieldJump(out FieldId _field_id) {
		// A jump is reported only when this player is not the leader. On a field, the leader must
		// be in a different field; elsewhere, any valid leader field counts. With the leader in
		// field X and this player also in X the result is false; with this player in Y it is true
		// and _field_id is X.
		Boolean is_field_jump = false;

		if (0 < party_member_list.Count) {
			IPartyMember leader_data = party_member_list[0];
			if (leader_data.PlayerId == SingletonMonoBehaviour<GameManager>.Instance.controlPlayerId) {
				//リーダーが自分なので移動できない
			} else {
				Boolean is_field_object_manager = SingletonDeletableMonoBehaviour<FieldManager>.IsEntityInstance;
				if (is_field_object_manager) {
					//フィールド上
					if (leader_data.FieldId != FieldManager.CurrentFieldId()) {
						is_field_jump = true;
					}
				} else {
					//ブリーフィングなど
					if (leader_data.FieldId != FieldId.InvalidFieldId) {
						is_field_jump = true;
					}
				}
			}
			
			if (is_field_jump) {
				_field_id = leader_data.FieldId;
				return true;
			}
		}
		
		_field_id = FieldId.InvalidFieldId;
		return false;
	}

	//フィールド移動メニューを出す
	public void InviteJumpFieldIdMenu(FieldId _field_id, Action _callback) {
		// Both choices run _callback first. Accepting with InvalidFieldId leaves the field for the
		// main menu. Otherwise a field entry is requested, and jumpFieldId is set and the scene
		// changed only when that request succeeds; a failed entry does nothing further.
		PartyMessageBox.ShowLeaderFieldJump(
			_field_id,
			()=>{
				if (null != _callback) {
					_callback();
				}

				if (_field_id == FieldId.InvalidFieldId) {
					//フィールド外 キャンプへ行く
					SingletonMonoBehaviour<SceneManager>.Instance.ChangeToMainMenuWithFieldExit();
				} else {
					//フィールドに入室
					SingletonDeletableMonoBehaviour<FieldAccessManager>.Instance.RequestFieldEnter(
						_field_id,
						FieldPlayerSpawnID.Invalid,
						()=>{
							jumpFieldId = _field_id;
							SingletonMonoBehaviour<SceneManager>.Instance.ChangeToField();
						},
						()=>{}
					);
				}
			},
			()=>{
				if (null != _callback) {
					_callback();
				}
			}
		);
	}
	#endregion
	//=========================================================================
	#region // 便利系
	public Boolean IsPartyMember(Int32 _player_id) {
		IPartyMember party_member = GetPartyMember(_player_id);
		return (null != party_member);
	}

	public IPartyMember GetPartyMember(Int32 _player_id) {
		IPartyMember find_member = party_member_list.Find((IPartyMember _party_member)=>{ return (_party_member.PlayerId == _player_id); });
		return find_member;
	}

	/// <summary>
	/// The icon type follows roster position rather than identity: position 0 gives OwnPlayer,
	/// positions 1 to 3 give PartyPlayer1 to 3, and a player outside the roster gets OtherPlayer.
	/// With no party, only this player gets OwnPlayer.
	/// </summary>
	public PlayerIconType GetPlayerIconType(Int32 _player_id) {
		int my_player_id = SingletonMonoBehaviour<GameManager>.Instance.controlPlayerId;

		//自分が単独行動
		if (false == isExist) {
			if (my_player_id == _player_id) {
				return PlayerIconType.OwnPlayer;
			}
			return PlayerIconType.OtherPlayer;
		}

		//パーティコミュニケーション
		for (int i = 0; i < partyMember.Count; ++i) {
			if (partyMember[i].PlayerId == _player_id) {
				switch (i) {
				case 0:
					return PlayerIconType.OwnPlayer;
				case 1:
					return PlayerIconType.PartyPlayer1;
				case 2:
					return PlayerIconType.PartyPlayer2;
				case 3:
					return PlayerIconType.PartyPlayer3;
				default:
					return PlayerIconType.OtherPlayer;
				}
			}
		}

		return PlayerIconType.OtherPlayer;
	}

	/// <summary>
	/// Recruiting locks while this player's order has started or is ready, or once the roster
	/// reaches 4.
	/// </summary>
	public Boolean isLockRecruit {
		get {
			// オーダー中ならロック
			if (SingletonMonoBehaviour<OrderManager>.Instance.isMyOrderStart || SingletonMonoBehaviour<OrderManager>.Instance.isMyReady) {
				return true;
			}
			
			//満員だったらロック
			if (4 <= partyMember.Count) {
				return true;
			}
			
			return false;
		}
	}

	/// <summary>
	/// Leaving locks only under the order conditions, not for a full party.
	/// </summary>
	public Boolean isLockLeave {
		get {
			// オーダー中ならロック
			if (SingletonMonoBehaviour<OrderManager>.Instance.isMyOrderStart || SingletonMonoBehaviour<OrderManager>.Instance.isMyReady) {
				return true;
			}
			return false;
		}
	}
	#endregion
	//=========================================================================
	#region // ゲスト加入状態ステート
	//ゲスト加入ステートのクラス
	private class GuestInvitePartyState {
		public enum State {
			ToMainMenu,			//メニュー移動
			ServerMove,			//ノードコード移動
			InviteParty,		//パーティ加入
			PasswordCheck,		//パスワード確認
			LeaderFieldJump,	//パーティリーダーのフィールド移動
		}
		
		public enum InviteType {
			None,

			MailAnswerInvite,		//メールからの要請
			MailAnswerRequest,
			Join,					//パーティ情報からの要請
		}

		/// <summary>
		/// value and value2 mean different things per state. ServerMove reads value as the target
		/// server; InviteParty and PasswordCheck read value as the leader's player id; the mail
		/// answers read value2 as the mail id.
		/// </summary>
		public GuestInvitePartyState(State _state, int _value = 0, InviteType _invite_type = InviteType.None, int _value2 = 0, Action _delete_mail_server_callback = null, string _password = null) {
			state			= _state;
			value			= _value;
			invite_type		= _invite_type;
			value2			= _value2;
			delete_mail_server_callback		= _delete_mail_server_callback;
			password		= _password;
		}
		
		State state;
		int value;
		InviteType invite_type;
		int value2;
		Action delete_mail_server_callback;
		string password;

		public void Exec(Action _callback_success, Action _callback_error) {
			switch(state) {
			case State.ToMainMenu:
				to_main_menu(_callback_success, _callback_error);
				break;
			case State.ServerMove:
				server_move(_callback_success, _callback_error);
				break;
			case State.InviteParty:
				invite_party(_callback_success, _callback_error);
				break;
			case State.PasswordCheck:
				password_check(_callback_success, _callback_error);
				break;
			case State.LeaderFieldJump:
				leader_field_jump(_callback_success, _callback_error);
				break;
			}
		}

		void to_main_menu(Action _callback_success, Action _callback_error) {
			// Clears the permit flag first, so after this step no further queued step starts until
			// PermitGuestInvitePartyStateExec is called again.
			stop();
			
			//フィールド退出リクエスト
			SingletonMonoBehaviour<NetworkManager>.Instance.SendRequestFieldExit(false, (Boolean _is_success)=>{
				if (true == _is_success) {
					if (null != _callback_success) {
						_callback_success();
					}
				} else {
					if (null != _callback_error) {
						_callback_error();
					}
				}
				// The scene changes to Briefing whether or not the field exit succeeded, after the
				// callback has run.
				SingletonMonoBehaviour<SceneManager>.Instance.ChangeScene(Scenes.Briefing, SceneManager.ChangeType.Normal);
			});
		}
		
		void server_move(Action _callback_success, Action _callback_error) {
			//サーバー移動
			if (false == SingletonDeletableMonoBehaviour<ServerMoveCommManager>.IsEntityInstance) {
				return;
			}
			SingletonDeletableMonoBehaviour<ServerMoveCommManager>.Instance.SendServerMove(value,
			     (int _result_server_id)=>{
				//サーバー移動に成功
				SingletonDeletableMonoBehaviour<ServerViewManager>.Instance.SetUiServerSelect(_result_server_id);
				if (null != _callback_success) {
					_callback_success();
				}
			},
			     (ServerMoveCommManager.ErrorCode _error_code)=>{
				// A full server and the execution or operation errors show a message and fail the
				// step after it is dismissed. Any other code hides loading and sends the player to
				// the title instead of calling _callback_error.
				switch(_error_code) {
				case ServerMoveCommManager.ErrorCode.SelectServerFull:
					//満員 -> 個別メッセージ
					PartyMessageBox.ShowCommon( Singleton<TextDataManager>.Instance.GetErrorText(WordsAndText.ErrorTextID.FilledServerErrorMessageOnBriefingParty) ,
					   ()=>{
						if (null != _callback_error) {
							_callback_error();
						}
					});
					break;
				case ServerMoveCommManager.ErrorCode.Execution:
				case ServerMoveCommManager.ErrorCode.SelectServerOperation:
					PartyMessageBox.ShowCommon( Singleton<TextDataManager>.Instance.GetPartyMenuTextData(WordsAndText.PartyMenuID.MessageBoxInvitePatryErrorMoveServer) ,
					   ()=>{
						if (null != _callback_error) {
							_callback_error();
						}
					});
					break;
				default:
					SingletonMonoBehaviour<UILoadingManager>.Instance.Hide();
					
					//強制戻しメッセージ
					PartyMessageBox.ShowCommon(
						Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.DisconnectForceTitle),
						()=>{ SingletonMonoBehaviour<SubMenuManager>.Instance.GoToTitleExec(); }
					);
					break;
				}
			}
			     );
		}
		
		void invite_party(Action _callback_success, Action _callback_error) {
			switch(invite_type) {
			case InviteType.MailAnswerInvite:
				invite_party_answer_invite(_callback_success, _callback_error);
				break;
			case InviteType.MailAnswerRequest:
				invite_party_answer_request(_callback_success, _callback_error);
				break;
			case InviteType.Join:
				invite_party_join(_callback_success, _callback_error);
				break;
			}
		}

		void invite_party_answer_invite(Action _callback_success, Action _callback_error) {
			int leader_player_id = value;
			int mail_id = value2;
			SingletonDeletable<PartyCommManager>.Instance.AnswerInviteParty(leader_player_id, mail_id, PartyRequestResponseType.Allow, (PartyRes _res_packet)=>{
				if (null == _res_packet) {
					if (null != _callback_error) {
						_callback_error();
					}
					return;
				}
				PartyInviteAnswerRes pac = _res_packet.CreatePartyPacket<PartyInviteAnswerRes>();
				if (null == pac) {
					if (null != _callback_error) {
						_callback_error();
					}
					return;
				}
				// These result codes, Success among them, run the delete-mail callback before the
				// outcome is shown; any other code keeps the mail.
				switch(pac.Result) {
				case RequestPartyResultCode.Success:
				case RequestPartyResultCode.LeaderCanceled:
				case RequestPartyResultCode.NoSuchMail:
				case RequestPartyResultCode.InvalidLeader:
				case RequestPartyResultCode.FullPartyList:
				case RequestPartyResultCode.UseNodeCodeNG_Guest:
				case RequestPartyResultCode.OnlyEntrustNG_Guest:
					if (null != delete_mail_server_callback) {
						delete_mail_server_callback();
					}
					break;
				}

				invite_party_result(pac.Result, _callback_success, _callback_error);
			});
		}

		void invite_party_answer_request(Action _callback_success, Action _callback_error) {
			int leader_player_id = value;
			int mail_id = value2;
			SingletonDeletable<PartyCommManager>.Instance.AnswerRequestParty(leader_player_id, mail_id, (PartyRes _res_packet)=>{
				if (null == _res_packet) {
					if (null != _callback_error) {
						_callback_error();
					}
					return;
				}
				PartyRequestAnswerRes pac = _res_packet.CreatePartyPacket<PartyRequestAnswerRes>();
				if (null == pac) {
					if (null != _callback_error) {
						_callback_error();
					}
					return;
				}

				// For a request answer, only a successful join deletes the mail.
				if (pac.Result == RequestPartyResultCode.Success) {
					if (null != delete_mail_server_callback) {
						delete_mail_server_callback();
					}
				}

				invite_party_result(pac.Result, _callback_success, _callback_error);
			});
		}

		void invite_party_join(Action _callback_success, Action _callback_error) {
			int leader_player_id = value;
			String password = this.password;

			int my_player_id = SingletonMonoBehaviour<GameManager>.Instance.controlPlayerId;
			if (my_player_id == leader_player_id) {
				return;
			}
			
			SingletonDeletable<PartyCommManager>.Instance.RequestParty(leader_player_id, password, (PartyRes _res_packet)=>{
				if (null == _res_packet) {
					if (null != _callback_error) {
						_callback_error();
					}
					return;
				}
				PartyRequestRes pac = _res_packet.CreatePartyPacket<PartyRequestRes>();
				if (null == pac) {
					if (null != _callback_error) {
						_callback_error();
					}
					return;
				}

				invite_party_result(pac.Result, _callback_success, _callback_error);
			});
		}

		/// <summary>
		/// Any code but Success shows the result message and fails the step only after that message
		/// is dismissed.
		/// </summary>
		void invite_party_result(RequestPartyResultCode _result_code, Action _callback_success, Action _callback_error) {
			if (RequestPartyResultCode.Success != _result_code) {
				//エラー
				PartyMessageBox.ShowReceiveCommon(
					_result_code,
					()=>{
						if (null != _callback_error) {
							_callback_error();
						}
					},
					string.Empty
				);
				return;
			}
			
			//パーティ入室に成功
			if (null != _callback_success) {
				_callback_success();
			}
		}

		// パーティリーダーのフィールドに移動 メッセージあり
		void leader_field_jump(Action _callback_success, Action _callback_error) {
			FieldId field_id;
			Boolean is_field_jump = SingletonMonoBehaviour<PartyManager>.Instance.GetLeaderFieldJump(out field_id);
			if (false == is_field_jump) {
				//フィールド移動ではない 処理終了
				PartyMessageBox.ShowCommon( Singleton<TextDataManager>.Instance.GetPartyMenuTextData(WordsAndText.PartyMenuID.MessageBoxRequestSuccess) ,
				                           ()=>{
					if (null != _callback_success) {
						_callback_success();
					}
				});
				return;
			}
			
			//フィールド移動メニュー
			SingletonMonoBehaviour<PartyManager>.Instance.InviteJumpFieldIdMenu(
				field_id,
				_callback_success
				);
		}

		// ロビーパスワード確認
		void password_check(Action _callback_success, Action _callback_error) {
			int leader_player_id = value;
			String password = this.password;
			
			int my_player_id = SingletonMonoBehaviour<GameManager>.Instance.controlPlayerId;
			if (my_player_id == leader_player_id) {
				return;
			}
			
			// Only Success passes the step. The following InviteParty step sends the same password
			// again with the join request.
			SingletonDeletable<PartyCommManager>.Instance.RequestPasswordCheck(leader_player_id, password, (PartyRes _res_packet)=>{
				if (null == _res_packet) {
					if (null != _callback_error) {
						_callback_error();
					}
					return;
				}
				PartyRequestRes pac = _res_packet.CreatePartyPacket<PartyRequestRes>();
				if (null == pac) {
					if (null != _callback_error) {
						_callback_error();
					}
					return;
				}
				
				if (RequestPartyResultCode.Success == pac.Result) {
					if (null != _callback_success) {
						_callback_success();
					}
				} else {
					//エラー
					PartyMessageBox.ShowReceiveCommon(
						pac.Result,
						()=>{
							if (null != _callback_error) {
								_callback_error();
							}
						},
						string.Empty
					);
				}
			});
		}

		void stop() {
			SingletonMonoBehaviour<PartyManager>.Instance.StopGuestInvitePartyStateExec();
		}
	}
	
	/// <summary>
	/// Starts at most one step per frame, and none while a step is running. The head is taken off
	/// the queue and held in current_guest_invite_party_state until its callback clears it. Success
	/// is reported only once the queue is empty; an error drops the remaining steps and reports
	/// Error. Either way the result callback is cleared, so it fires once.
	/// </summary>
	private void update_guest_invite_party_state() {
		if (0 >= guest_invite_party_state_list.Count) {
			return;
		}
		if (null != current_guest_invite_party_state) {
			return;
		}
		
		current_guest_invite_party_state = guest_invite_party_state_list[0];
		GuestInvitePartyState state = current_guest_invite_party_state;
		guest_invite_party_state_list.Remove(state);
		state.Exec(
		   ()=>{
			current_guest_invite_party_state = null;

			//全部終了して処理が終わったらSuccess
			if (guest_invite_party_state_list.Count <= 0 && null != guest_invite_party_result_callback) {
				guest_invite_party_result_callback(GuestInviteResult.Success);
				guest_invite_party_result_callback = null;
			}
		},
		   ()=>{
			current_guest_invite_party_state = null;

			//エラーがあったら終了
			guest_invite_party_state_list.Clear();

			if (null != guest_invite_party_result_callback) {
				guest_invite_party_result_callback(GuestInviteResult.Error);
				guest_invite_party_result_callback = null;
			}
		});
	}
	#endregion
	//=========================================================================
	#region // ログ
	[System.Diagnostics.Conditional("DEBUG")]
	private void debug_party_member_log(string _title, List<IPartyMember> _member_list) {
		foreach(IPartyMember member in _member_list) {
		}
	}
	#endregion
	//=========================================================================
	#region // ゲスト加入状態
	private Boolean is_update_guest_invite_party_state = false;
	//ゲスト加入ステートリスト
	private List<GuestInvitePartyState> guest_invite_party_state_list = new List<GuestInvitePartyState>();
	//現在実行中のゲスト加入ステート
	private GuestInvitePartyState current_guest_invite_party_state;
	//パーティ要求結果コールバック
    private Action<GuestInviteResult> guest_invite_party_result_callback;

	//ゲスト加入の情報
	private int guest_invite_party_leader_player_id;
	/// <summary>
	/// These hold the latest request between guest_invite_party and the asynchronous server lookup;
	/// a new request overwrites them.
	/// </summary>
	private int guest_invite_party_leader_server_id;
	private int guest_invite_party_mail_id;
	private Action guest_invite_party_delete_mail_server_callback;
	private GuestInvitePartyState.InviteType guest_invite_party_invite_type;
	private string guest_invite_party_password;

	public void PermitGuestInvitePartyStateExec() {
		is_update_guest_invite_party_state = true;
	}

	public void StopGuestInvitePartyStateExec() {
		is_update_guest_invite_party_state = false;
	}

	// メールからの要請でパーティに参加する
	public void GuestInvitePartyMailAnswerInvite(int _leader_player_id, int _mail_id, Action _delete_mail_server_callback, Action<GuestInviteResult> _result_callback) {
		// The mail variants pass 0 as the leader's server, so they always go through the server
		// lookup first.
		guest_invite_party(
			GuestInvitePartyState.InviteType.MailAnswerInvite,
			_result_callback,
			_leader_player_id,
			0,
			_mail_id,
			_delete_mail_server_callback,
			null
		);
	}
	
	// メールからの要請に対応
	public void GuestInvitePartyMailAnswerRequest(int _leader_player_id, int _mail_id, Action _delete_mail_server_callback, Action<GuestInviteResult> _result_callback) {
		guest_invite_party(
			GuestInvitePartyState.InviteType.MailAnswerRequest,
			_result_callback,
			_leader_player_id,
			0,
			_mail_id,
			_delete_mail_server_callback,
			null
		);
	}

	// パーティ情報からの要請でパーティに参加する
	public void GuestInvitePartyRequest(int _leader_player_id, int _leader_server_id, Action<GuestInviteResult> _result_callback) {
		guest_invite_party(
			GuestInvitePartyState.InviteType.Join,
			_result_callback,
			_leader_player_id,
			_leader_server_id,
			0,
			null,
			null
		);
	}
	
	// パーティ情報からの要請でパーティに参加する（パスワードあり）
	public void GuestInvitePartyRequestPassword(int _leader_player_id, int _leader_server_id, string _password, Action<GuestInviteResult> _result_callback) {
		guest_invite_party(
			GuestInvitePartyState.InviteType.Join,
			_result_callback,
			_leader_player_id,
			_leader_server_id,
			0,
			null,
			_password
		);
	}
	
	void guest_invite_party(GuestInvitePartyState.InviteType _invite_type, Action<GuestInviteResult> _result_callback, int _leader_player_id, int _leader_server_id, int _mail_id, Action _delete_mail_server_callback, string _password) {
		guest_invite_party_invite_type		= _invite_type;
		guest_invite_party_result_callback	= _result_callback;
		guest_invite_party_leader_player_id	= _leader_player_id;
		guest_invite_party_leader_server_id	= _leader_server_id;
		guest_invite_party_mail_id			= _mail_id;
		guest_invite_party_delete_mail_server_callback		= _delete_mail_server_callback;
		guest_invite_party_password			= _password;
		
		// A leader server of 0 means unknown and triggers a lookup whose handler picks the path. A
		// known server equal to the current one queues the join directly, and any other server
		// queues a server move first.
		if (0 == _leader_server_id) {
			//匿名コードなどでパーティに参加しようとしているのでパーティリーダーのサーバーを確認しにいく
			Singleton<LookUpCommManager>.Instance.LookUpServerIdReq(_leader_player_id, guest_invite_party_on_receive_look_up_server_id);
		} else if (CommunicationBehaviour.Instance.CurrentGameServerID == _leader_server_id) {
			guest_invite_party_server_same();
		} else {
			guest_invite_party_server_different();
		}
	}
	
	//LookUpServerIdReq 受信
	void guest_invite_party_on_receive_look_up_server_id(LookUpRes _packet_look_up) {
		if (null == _packet_look_up) {
			return;
		}
		LookUpPlayerIdToServerId packet = _packet_look_up.CreatePacket<LookUpPlayerIdToServerId>();
		if (null == packet) {
			return;
		}
		
		if (packet.Entity != LookUpEntityType.PlayerIdToServerId) {
			return;
		}
		
		// Only the first entry of each array is used. A missing or empty array, or a non-Success
		// result below, shows the not-found message and reports Error once it is dismissed.
		if (null == packet.PlayerIds || 0 >= packet.PlayerIds.Length || 
		    null == packet.ServerIds || 0 >= packet.ServerIds.Length ||
		    null == packet.Results || 0 >= packet.Results.Length) {
			PartyMessageBox.ShowCommon(
				Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.NotFoundPlayer),
				()=>{
					if (null != guest_invite_party_result_callback) {
						guest_invite_party_result_callback(GuestInviteResult.Error);
					}
				}
			);
			return;
		}
		
		int lockup_player_id = packet.PlayerIds[0];
		int lockup_server_id = packet.ServerIds[0];
		Geo.Common.Packet.LookUpPlayerIdToServerId.ResultCode result_code = packet.Results[0];
		
		if (Geo.Common.Packet.LookUpPlayerIdToServerId.ResultCode.Success != result_code) {
			PartyMessageBox.ShowCommon(
				Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.NotFoundPlayer),
				()=>{
					if (null != guest_invite_party_result_callback) {
						guest_invite_party_result_callback(GuestInviteResult.Error);
					}
				}
			);
			return;
		}
		
		// The resolved server is stored so that the ServerMove step queued by
		// guest_invite_party_server_different can use it.
		guest_invite_party_leader_server_id = packet.ServerIds[0];
		if (guest_invite_party_leader_server_id == CommunicationBehaviour.Instance.CurrentGameServerID) {
			guest_invite_party_server_same();
		} else {
			guest_invite_party_server_different();
		}
	}

	void add_guest_invite_party_state() {
		// 招待状態
		switch(guest_invite_party_invite_type) {
		case GuestInvitePartyState.InviteType.MailAnswerInvite:
		case GuestInvitePartyState.InviteType.MailAnswerRequest:
			// Mail answers carry the mail id as value2 along with the delete callback, and they
			// never check a password.
			guest_invite_party_state_list.Add(new GuestInvitePartyState(
				GuestInvitePartyState.State.InviteParty,
				guest_invite_party_leader_player_id,
				guest_invite_party_invite_type,
				guest_invite_party_mail_id,
				guest_invite_party_delete_mail_server_callback));
			break;
		case GuestInvitePartyState.InviteType.Join:
			//パスワードチェック
			if (null != guest_invite_party_password) {
				// Inserted at the very front of the queue, ahead of steps queued earlier. On the
				// different-server path with a field loaded, the queue becomes [PasswordCheck,
				// ToMainMenu, ServerMove, InviteParty, LeaderFieldJump].
				guest_invite_party_state_list.Insert(0, new GuestInvitePartyState(
					GuestInvitePartyState.State.PasswordCheck,
					guest_invite_party_leader_player_id,
					guest_invite_party_invite_type,
					0,
					null,
					guest_invite_party_password));
			}
			// 招待
			guest_invite_party_state_list.Add(new GuestInvitePartyState(
				GuestInvitePartyState.State.InviteParty,
				guest_invite_party_leader_player_id,
				guest_invite_party_invite_type,
				0,
				null,
				guest_invite_party_password));
			break;
		}
	}

	//サーバー同じ
	void guest_invite_party_server_same() {
		// 招待状態
		add_guest_invite_party_state();

		// リーダー フィールドに移動
		guest_invite_party_state_list.Add(new GuestInvitePartyState(
			GuestInvitePartyState.State.LeaderFieldJump));

		// The queue is not cleared on this path, so any steps still waiting stay ahead of these;
		// the permit lets them start from the next Update.
		PermitGuestInvitePartyStateExec();
	}

	//サーバー違う
	void guest_invite_party_server_different() {
		//すべてクリアしてからリクエストの状態を入れる
		guest_invite_party_state_list.Clear();
		
		//サーバー移動する前に編成画面に戻す(サーバー移動した時にフィールド抜けずに到着できないキャラが出るので)
		Boolean is_field_object_manager = SingletonDeletableMonoBehaviour<FieldManager>.IsEntityInstance;
		// When no field is loaded, the ToMainMenu step is not queued and the server move comes
		// first.
		if (is_field_object_manager) {
			//メインメニューへ
			guest_invite_party_state_list.Add(new GuestInvitePartyState(
				GuestInvitePartyState.State.ToMainMenu));
		}
	
		//サーバー移動
		guest_invite_party_state_list.Add(new GuestInvitePartyState(
			GuestInvitePartyState.State.ServerMove, guest_invite_party_leader_server_id));

		// 招待状態
		add_guest_invite_party_state();

		// リーダー フィールドに移動
		guest_invite_party_state_list.Add(new GuestInvitePartyState(
			GuestInvitePartyState.State.LeaderFieldJump));
		
		PermitGuestInvitePartyStateExec();
	}
	#endregion
	//=========================================================================
    // パーティタイトル
    #region // パーティタイトル
    public void ResetTitle()
    {
        // Drops waiting steps only; a step already running and the stored result callback are left
        // as they are.
        guest_invite_party_state_list.Clear();
    }
    #endregion
}
