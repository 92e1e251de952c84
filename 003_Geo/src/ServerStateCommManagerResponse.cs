/*
 * Handles the server-list response. It drops the disconnect handler, stores the per-server state
 * packets, and rebuilds the load levels and the address-to-server-id map. If the current game
 * server's address is in the list, it updates the current server id, then reports success.
 */
using System.Collections.Generic;
using Geo.Common.Packet;
using Geo.Common.LoadBalancing;
using Geo.Client.Comm;

/// <summary>
/// サーバーの混み具合情報：サーバー一覧の受信
/// </summary>
public partial class ServerStateCommManager
{
	/// <summary>
	/// サーバー一覧オペレーションの結果を受け取る
	/// サーバー情報、アドレスとサーバーIDの対応、混み具合、接続中のサーバーIDを更新して正常終了する
	/// </summary>
	private void on_reserve_server_state( GameServerListRes _res )
	{
		// The response has arrived, so a master disconnect is no longer handled here.
		CommunicationBehaviour.Instance.MasterServerPeer.OnConnectionDisconnect -= on_master_connection_disconnect;

		// A null response or list is treated as an empty list.
		state_packets = ( null == _res || null == _res.GameServerStates ) ? new GameServerStatePacket[0] : _res.GameServerStates;

		dict_server_id.Clear();
		a_server_feedback_level = new FeedbackLevel[state_packets.Length];
		for( int i = 0; i < state_packets.Length; i++ )
		{
			GameServerStatePacket packet = state_packets[i];
			a_server_feedback_level[i] = packet.LoadLevel;
			if( !string.IsNullOrEmpty( packet.Address ) )
			{
				// Entries without an address are left out; when addresses repeat, the later
				// entry's id wins.
				dict_server_id[packet.Address] = packet.ServerId;
			}
		}

		int server_id;
		// If the current address is not listed, current_server_id keeps its previous value.
		if( dict_server_id.TryGetValue( CommunicationBehaviour.Instance.CurrentGameServerAddress, out server_id ) )
		{
			current_server_id = server_id;
		}

		finish_success();
	}
}
