/*
 * Sends equipment-list and equipment-change requests through ReqResTimeoutTask and passes each
 * result to the callers' callbacks. List requests are keyed by player id. Callbacks for the same
 * player are chained into one delegate, which runs once: with true when a response for that player
 * arrives, or with false when the response cannot be cast; the entry is then removed. When the
 * list belongs to the controlled player, it is written into GameManager's current equipment and
 * unlocked-unit flags before the callbacks run. Change requests share one chained delegate,
 * whatever the part.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;
using Geo.Common.Packet;
using Geo.Common.Packet.Utility;
using Geo.Common;
using Geo.Common.GameParameter;

/// <summary>
/// 装備通信管理
/// </summary>
public class EquipCommManager :	Singleton<EquipCommManager>
{
	/// <summary>
	/// Multicast delegate of every caller waiting on an equipment change. EquipChangeReq appends to
	/// it and the response handler clears it, so two requests sent before any reply are both
	/// answered by the first reply, and the second reply then finds it null.
	/// </summary>
	private System.Action<bool> equip_change_finish_action = null;

	// 一括装備リスト受け取りアクション保持
	private Dictionary<int, System.Action<bool>> dic_equip_list_receive_action = new Dictionary<int, System.Action<bool>>();
	
	/// <summary>
	/// 装備パーツ管理情報要求
	/// </summary>
	public void EquipListReq( int _player_id, System.Action<bool> _finish_action )
	{
		// 既に受け取りアクションがあるかチェック
		if( dic_equip_list_receive_action.ContainsKey( _player_id ) == false )
		{
			// 存在しないので新規追加
			dic_equip_list_receive_action[ _player_id ] = _finish_action;
		}
		else
		{
			// 既にあるので追加
			dic_equip_list_receive_action[ _player_id ] += _finish_action;
		}

        var req = new Geo.Common.Packet.EquipListReq(_player_id);
        // Local copy captured by the lambda, so the failure path can find the queued callbacks
        // even though it has no response packet to read the player id from.
        int req_player_id = _player_id;
        ReqResTimeoutTask.Create(req, 17, (_r, _p) =>
        {
            // A failed cast goes to the failure path, which answers false. Any other response goes
            // to the shared success handler.
            if (ReqResTimeoutTask.ResponsePacketCast<Geo.Common.Packet.EquipListRes>(_p) == null)
            {
                this.fail_equip_list_receive_action(req_player_id);
                return;
            }
            this.callback_equip_list_res(_r, _p);
        });
    }
    /// <summary>
    /// The entry is removed before invoking, so a callback that starts a new EquipListReq for the
    /// same player gets a fresh entry instead of being chained into the one being answered.
    /// </summary>
    private void fail_equip_list_receive_action(int _player_id)
    {
        System.Action<bool> finish_action = null;
        if (dic_equip_list_receive_action.TryGetValue(_player_id, out finish_action) == true)
        {
            dic_equip_list_receive_action.Remove(_player_id);
            if (finish_action != null) { finish_action(false); }
        }
    }
    private void callback_equip_list_res(ReqResTimeoutResult _result, PacketBase _packet_base)
    {
        EquipListRes res = ReqResTimeoutTask.ResponsePacketCast<Geo.Common.Packet.EquipListRes>(_packet_base);
        // A null cast (timeout or wrong packet) returns here; the request wrapper has already
        // reported the failure to the queued callbacks for this player.
        if (res == null) { return; }

        // The player id read from the response, not the one from the request, decides whose state
        // is updated and which callbacks are answered.
        PlayerEquipPacketParameter param = res.ConvertToEquipPacketParameter();
		int player_id = res.PlayerID;

		// 自分の装備情報か
		if( GameManager.Instance.controlPlayerId == player_id )
		{
			// 一括装備リストを反映する
			param.ForEachEquipPacketDictionary( ( EquipPartsType _type, long _uid, int _mid ) =>
				{
					// Only parts whose unique id differs from the current one are written. For
					// example, a slot already holding the same uid gets no SetCurrentEquip call.
					long cur_uid = GameManager.Instance.charaParam.GetEquipUniqueID( _type );
					if( cur_uid != _uid )
					{
						GameManager.Instance.SetCurrentEquip( _type, _uid, _mid );
					}
				} );

			// 解放済みユニット情報を設定する
			GameManager.Instance.playerEquipItemCollection.SetOpenedPredatorUnits( param.IsOpenedPredatorUnitSub1, param.IsOpenedPredatorUnitSub2 );
		}
		// 他プレイヤーの装備情報か
		else
		{
			param.ForEachEquipPacketDictionary( ( EquipPartsType _type, long _uid, int _mid ) =>
				{
				} );
		}

		// 装備情報通知
		System.Action<bool> finish_action = null;
		// Every callback chained for this player receives true and the entry is dropped. A
		// response for a player with no pending entry only updates state.
		if( dic_equip_list_receive_action.TryGetValue( player_id, out finish_action ) == true )
		{
			if( finish_action != null )
			{
				finish_action( true );
			}
			finish_action = null;
			dic_equip_list_receive_action.Remove( player_id );
		}
	}

	/// <summary>
	/// 装備する
	/// </summary>
	public void EquipChangeReq( Geo.Common.GameParameter.EquipPartsType _parts_type, long _unique_id, System.Action<bool> _finish_action )
	{
		this.equip_change_finish_action += _finish_action;

		// 選択中のアイテムのリクエストを作成
		Geo.Common.Packet.EquipChangeReq req = new Geo.Common.Packet.EquipChangeReq();
		req.SetEquipItemForCange( _parts_type, _unique_id );

        // 送信→コールバックのセットを要求する
        ReqResTimeoutTask.Create(req, 18, this.callback_equip_change_res);
	}

    private void callback_equip_change_res(ReqResTimeoutResult _result, PacketBase _packet_base)
    {
        EquipChangeRes res = ReqResTimeoutTask.ResponsePacketCast<Geo.Common.Packet.EquipChangeRes>(_packet_base);
        // On a null cast the pending callbacks are told of the failure and cleared.
        if (res == null)
        {
            // The delegate is copied and the field cleared before invoking, so a callback that
            // issues a new change request starts a fresh chain that is not wiped afterwards.
            System.Action<bool> failed_action = equip_change_finish_action;
            equip_change_finish_action = null;
            if (failed_action != null) { failed_action(false); }
            return;
        }

        // The raw code is cast to the response enum. Only EquipOk counts as success; every other
        // code reports false.
        EquipChangeRes.EquipChangeResponseCode responseCode = (EquipChangeRes.EquipChangeResponseCode)res.ChangeResponse;
        bool isDecideChange = (responseCode == EquipChangeRes.EquipChangeResponseCode.EquipOk);

        //装備更新
        if (equip_change_finish_action != null)
        {
            equip_change_finish_action(isDecideChange);
            equip_change_finish_action = null;
        }
    }
}
