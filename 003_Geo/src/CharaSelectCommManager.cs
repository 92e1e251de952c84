/*
 * Sends the character-screen requests (create, fetch all owned characters, select one, delete
 * one's own) through ReqResTimeoutTask. Each reply goes to a static callback that forwards it to
 * the live singleton, where a private handler checks the transport result and the server result.
 * Fetched characters are copied into CharaParamManager slots, and the saved data for each one is
 * loaded through PlayerPrefsManager. Callers poll the public flags: isReceivedRetainPlayerAll
 * after RequestRetainPlayerAll, isDeletePlayer after SendDeleteOwnPlayer, and
 * isFinishedOrKickCharaSelect each frame to drive the select request. RequestRetainPlayerAll sends
 * nothing unless SetDirtyRetainPlayerAll was called first.
 */
using System.Collections.Generic;
using Garnorex.Network;
using Garnorex.Photon;
using Garnorex.Photon.Packet;
using Geo.Common;
using Geo.Common.GameParameter;
using Geo.Common.Packet;
using Geo.Common.World;
using UnityEngine;

// キャラクタ管理
public class CharaSelectCommManager : SingletonDeletableMonoBehaviour<CharaSelectCommManager>
{
	const int     SELECT_PLAYER_SAME_LASTONE        = 0;		// 前回選択したキャラ

	/// <summary>
	/// Cleared when the full fetch is sent and set only after a successful reply has filled every
	/// slot, so a failed or timed-out fetch leaves it false.
	/// </summary>
	public 		bool	       isReceivedRetainPlayerAll	{ get; private set; }	// キャラクター全取得受信
	public 		bool isDeletePlayer {get{ return is_delete_player;}}
	private 	bool	       is_delete_player;	// キャラクター削除
	/// <summary>
	/// One-shot gate: RequestRetainPlayerAll sends only while this is true and clears it, so
	/// repeated calls send one fetch per SetDirtyRetainPlayerAll.
	/// </summary>
	private 	bool	       is_dirty_retain_all_player				= false;	// キャラクター情報取得要求フラグ
	/// <summary>
	/// True from sending the select request until recv_retain_player runs with a Success transport
	/// result. While it is true, RequestSelectCharacter sends nothing and the poll keeps returning
	/// false.
	/// </summary>
	private 	bool	       b_req_select_character					= false;
	/// <summary>
	/// Marks that isFinishedOrKickCharaSelect has already tried to send the select request in the
	/// current round.
	/// </summary>
	private 	bool	       b_kicked_chara_select					= false;
	/// <summary>
	/// Player id of the last delete request, kept so the reply handler knows whose saved data to
	/// destroy; a later SendDeleteOwnPlayer overwrites it.
	/// </summary>
	private 	int			   delete_player_id						= -1;

	void Awake()
	{
		SetParent("CharaSelectSceneManager");
	}

	public void InitCharaSelect()
	{
		b_req_select_character = false;
	}

	public void InitCharaCreate()
	{
	}

	void Update()
	{}

	// キャラクター生成要求
	public void SendCreatePlayer(Geo.Common.Player.LooksParameters _looks_parameters)
	{
		// 仕様変更のため崩壊回避
		if (_looks_parameters.Name.Length > 10)
		{
			// Names longer than 10 UTF-16 units are cut to their first 10, so a 12-character name
			// keeps its first 10, and the request carries the changed parameters.
			_looks_parameters.Name = _looks_parameters.Name.Substring(0, 10);
		}
		else
		{
			_looks_parameters.Name = _looks_parameters.Name;
		}    

        ReqResTimeoutTask.Create(   		// IDやテーブルの内容からPacketを生成し、送信する。
			new CreatePlayerReq(_looks_parameters),
			5,                  			// リクエストを受け取るチャンネルタイプ
			callback_recv_create_player		// 受信時のコールバック
		);
	}

	// キャラクター生成受信
	private static void callback_recv_create_player(ReqResTimeoutResult _result, PacketBase _packet)
	{
		// A reply that arrives while IsEntityInstance is false is dropped; otherwise it goes to
		// the instance handler. The other three callbacks follow the same pattern.
		if(!IsEntityInstance) {
			return;
		}

		Instance.recv_create_player(_result, _packet);
	}

	private void recv_create_player(ReqResTimeoutResult _result, PacketBase _packet)
	{
		if(_result != ReqResTimeoutResult.Success) {
			return;
		}
		
		// Any other response code is ignored, so the create screen gets no message.
		if( _packet.Code != (int)PacketCode.ResponseCode.CreatePlayer )
		{
			return;
		}

		CreatePlayerRes res_player_create = (CreatePlayerRes)_packet;
		// On SUCESS the create screen is given the new name and id, and saved data for that id is
		// loaded. Each listed error opens its matching message box; other results do nothing.
		switch (res_player_create.Result) {
			case RequestResult.SUCESS:
				SingletonDeletableMonoBehaviour<CharaCreateManager>.Instance.CreatePlayerSuccess(
					res_player_create.Name,
					res_player_create.PlayerId);

				Singleton<PlayerPrefsManager>.Instance.LoadPlayerData(
					res_player_create.PlayerId);
				break;
			case RequestResult.NAME_NG:
				SingletonDeletableMonoBehaviour<CharaCreateManager>.Instance.ShowMessageBox(CharaCreateMessageBox.MessageMenu.NAME_NG);
				break;
			case RequestResult.NAME_SPACE:
				SingletonDeletableMonoBehaviour<CharaCreateManager>.Instance.ShowMessageBox(CharaCreateMessageBox.MessageMenu.NAME_SPACE);
				break;
			case RequestResult.NAME_DUPLICATE:
				SingletonDeletableMonoBehaviour<CharaCreateManager>.Instance.ShowMessageBox(CharaCreateMessageBox.MessageMenu.NAME_DUPLICATE);
				break;
			case RequestResult.RETAINABLE_PLAYER_NUM_OVER:
				SingletonDeletableMonoBehaviour<CharaCreateManager>.Instance.ShowMessageBox(CharaCreateMessageBox.MessageMenu.OVER_PLAYER);
				break;
			default:
				break;
		}
	}

	// キャラ全情報取得要求フラグ(False=>True)
	public void SetDirtyRetainPlayerAll()
	{
		is_dirty_retain_all_player = true;
	}
			
	public void RequestRetainPlayerAll()
	{
		if( !is_dirty_retain_all_player ) return;

		is_dirty_retain_all_player = false;
		// Cleared before sending so pollers wait for this fetch rather than seeing a flag left
		// over from an earlier one.
		isReceivedRetainPlayerAll = false;

		RetainPlayerAllReq retain_player_all_req = new RetainPlayerAllReq();

		ReqResTimeoutTask.Create(	// IDやテーブルの内容からPacketを生成し、送信する。
			retain_player_all_req,
			7,                  	// リクエストを受け取るチャンネルタイプ
			callback_recv_retain_player_all	// 受信時のコールバック
		);
	}

	// キャラクター情報取得要求
	private static void callback_recv_retain_player_all(ReqResTimeoutResult _result, PacketBase _packet)
	{
		if(!IsEntityInstance) {
			return;
		}

		Instance.recv_retain_player_all(_result, _packet);
	}

	private void recv_retain_player_all(ReqResTimeoutResult _result, PacketBase _packet)
	{
		if(_result != ReqResTimeoutResult.Success) {
			return;
		}

		if( _packet.Code != (int)PacketCode.ResponseCode.RetainPlayerAll )
		{
			return;
		}

		RetainPlayerAllRes retain_player_all_res = (RetainPlayerAllRes)_packet;
		if( retain_player_all_res.Result != RequestResult.SUCESS )
		{
			return;
		}

		List<RetainPlayerRes> player_params = retain_player_all_res.GetPlayerParameters();
		// The server decides how many slots exist. Both the account and the param table are sized
		// from it before any slot is filled.
		int slot_capacity = retain_player_all_res.PlayerSlotCapacity;

		Singleton<AccountManager>.Instance.SetCharaSlot( slot_capacity );

		// 一度初期化
		SingletonDeletableMonoBehaviour<CharaParamManager>.Instance.InitializeCharaParamCapacity( slot_capacity );

		// Slots are filled from index 0 in the order the server lists the players, so three
		// players fill slots 0, 1 and 2. The saved data of each player is loaded as it is stored.
		int character_count = 0;
		foreach( RetainPlayerRes retain_res in player_params )
		{
			// キャラクターパラメータ格納
			CharaParam character_param = new CharaParam( retain_res );
			SingletonDeletableMonoBehaviour<CharaParamManager>.Instance.SetParam( character_count, character_param );
			character_count++;

			// プレイヤーデータ取得
			Singleton<PlayerPrefsManager>.Instance.LoadPlayerData( retain_res.PlayerId );
		}

		isReceivedRetainPlayerAll = true;
	}
	
	/// <summary>
	/// Polled until it returns true. The first poll marks the round kicked, sends the select
	/// request and returns false; if login and world entry are not done yet, it returns true at
	/// once instead. Later polls return false while the reply is pending, then true, clearing the
	/// kicked mark so the next poll starts a new round. It returns true immediately whenever
	/// GameManager already reports a character selected.
	/// </summary>
	public bool isFinishedOrKickCharaSelect {
		get {
			if( SingletonMonoBehaviour<GameManager>.Instance.isCharacterSelected ) return true;		// キャラ選択完了

			//【NOTE】選択リクエストキック
			if( !b_kicked_chara_select ) {
				b_kicked_chara_select = true;
				if( !RequestSelectCharacter() ) return true;
				return false;
			}

			//【NOTE】リプライ待ち
			if(  b_req_select_character ) return false;
			b_kicked_chara_select = false;
			return true;
		}
	}

	/// <summary>
	/// Returns true when a request is sent or none is needed (already selected or already pending).
	/// Returns false only when login and world entry are not yet done. The id to select comes from
	/// CharaParamManager.
	/// </summary>
	public bool RequestSelectCharacter()
	{
		if( SingletonMonoBehaviour<GameManager>.Instance.isCharacterSelected || b_req_select_character ) return true;

		//【NOTE】ワールド確保前に要求すると行儀が悪い
		if( !SingletonMonoBehaviour<NetworkManager>.Instance.isLoginAndWorldEntered ) return false;

		// Set before sending so a second call during the wait sends no duplicate.
		b_req_select_character = true;

		int select_player_id = SingletonDeletableMonoBehaviour<CharaParamManager>.Instance.selectPlayerID;

		RetainPlayerReq retain_player_req = new RetainPlayerReq() {
			PlayerId = select_player_id,
		};
		
		ReqResTimeoutTask.Create(	// IDやテーブルの内容からPacketを生成し、送信する。
			retain_player_req,
			6,                  	// リクエストを受け取るチャンネルタイプ
			callback_recv_retain_player	// 受信時のコールバック
		);

		return true;
	}

	// プレイヤー情報取得要求
	private static void callback_recv_retain_player(ReqResTimeoutResult _result, PacketBase _packet)
	{
		if(!IsEntityInstance) {
			return;
		}
		
		Instance.recv_retain_player(_result, _packet);
	}
	
	private void recv_retain_player(ReqResTimeoutResult _result, PacketBase _packet)
	{
		if(_result != ReqResTimeoutResult.Success) {
			return;
		}

		RetainPlayerRes retain_player_res = (RetainPlayerRes)_packet;
		// On SUCESS, GameManager is told first. The reply is then stored both as the selected
		// slot's CharaParam and as raw data in GameManager.
		if ( retain_player_res.Result == RequestResult.SUCESS ) {
			SingletonMonoBehaviour<GameManager>.Instance.OnCharacterSelected();

			CharaParam character_param = new CharaParam( retain_player_res );
			SingletonDeletableMonoBehaviour<CharaParamManager>.Instance.SetParamSelectSlot( character_param );
			SingletonMonoBehaviour<GameManager>.Instance.StoreRetainPlayerResData( retain_player_res );
			
		}
		
		// Cleared whatever the server result, so the poll ends even when selection was refused.
		b_req_select_character = false;
	}




	// プレイヤー削除
	public void SendDeleteOwnPlayer( int _player_id, string _player_name )
	{
		// Reset here; the handler sets it again once a reply with the DeleteOwnPlayer code
		// arrives.
		is_delete_player = false;
		delete_player_id = _player_id;

		DeleteOwnPlayerReq delete_player_req = new DeleteOwnPlayerReq
		{
			PlayerId = _player_id,
			Name     = _player_name,
		};

		ReqResTimeoutTask.Create(	// IDやテーブルの内容からPacketを生成し、送信する。
			delete_player_req,
			8,                  	// リクエストを受け取るチャンネルタイプ
			callback_recv_delete_own_player	// 受信時のコールバック
		);
	}

	private static void callback_recv_delete_own_player(ReqResTimeoutResult _result, PacketBase _packet)
	{
		if(!IsEntityInstance) {
			return;
		}

		Instance.recv_delete_own_player(_result, _packet);
	}

	private void recv_delete_own_player(ReqResTimeoutResult _result, PacketBase _packet)
	{
		if(_result != ReqResTimeoutResult.Success) {
			return;
		}

		if( _packet.Code != (int)PacketCode.ResponseCode.DeleteOwnPlayer )
		{
			return;
		}

		DeleteOwnPlayerRes delete_player_res = (DeleteOwnPlayerRes)_packet;
		if( delete_player_res.Result == RequestResult.SUCESS )
		{
			Singleton<PlayerPrefsManager>.Instance.DestroyData( delete_player_id );
		}

		// Set for every such reply whatever the server result, so isDeletePlayer means answered,
		// not deleted. Only SUCESS removes the saved data.
		is_delete_player = true;
	}

}
