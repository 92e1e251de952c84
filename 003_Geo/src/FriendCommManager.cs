/*
 * Sends friend requests to the server: fetching the list, sending a friend request, answering one
 * and removing friends. Each request is wrapped in a community request with a timeout, and the
 * reply goes to one callback supplied by the caller. Only one request can be pending at a time:
 * each request method returns false while a callback is stored, and the shared receive handler
 * clears it after calling it. The handler passes null on failure and caches the friend list from
 * list replies, so IsCheckFriend can answer without a new request.
 */
using UnityEngine;

using Garnorex.Photon.Packet;
using Geo.Common;
using Geo.Common.GameParameter;
using Geo.Common.Packet;
using Geo.Client.Comm;

using Geo.Client;

public class FriendCommManager : SingletonDeletable<FriendCommManager>
{
	public delegate void ResponseCallback(CommunityRes _res_packet);

	/// <summary>
	/// Callback of the pending request; while non-null it also acts as the busy flag that blocks
	/// new requests.
	/// </summary>
	ResponseCallback response_callback;

	IFriend[] a_friend_list;

	/// <summary>
	/// Read once when sending and again on receipt, so each Show or Hide follows the scene state at
	/// that moment.
	/// </summary>
	bool use_ui_loading { get { return SceneManager.Instance.isIdle; } }

	public bool FriendListRequest(ResponseCallback _response_callback)
	{
		// A request made while another is pending is refused, and the stored callback is left
		// unchanged.
		if (response_callback != null)
		{
			return false;
		}
		response_callback = _response_callback;

		if (use_ui_loading)
		{
			UILoadingManager.Instance.Show();
		}

		FriendListReq token = new FriendListReq();
		// Every request goes out under the Community code with the concrete request inside the
		// wrapper, and every reply lands in on_receive_friend_response.
		return ReqResTimeoutTask.Create(new CommunityReq(token), PacketCode.RequestCode.Community, on_receive_friend_response);
	}

	public bool RequestFriendRequest(int _player_id, ResponseCallback _response_callback)
	{
		if (response_callback != null)
		{
			return false;
		}
		response_callback = _response_callback;

		if (use_ui_loading)
		{
			UILoadingManager.Instance.Show();
		}

		return ReqResTimeoutTask.Create(new CommunityReq(new RequestFriendReq() { PlayerId = _player_id }),
										PacketCode.RequestCode.Community, on_receive_friend_response);
	}

	public bool ResponseFriendRequest(int _mail_id, FriendRequestResponseType _type, ResponseCallback _response_callback)
	{
		if (response_callback != null)
		{
			return false;
		}
		response_callback = _response_callback;

		if (use_ui_loading)
		{
			UILoadingManager.Instance.Show();
		}

		ResponseFriendReq token = new ResponseFriendReq(_mail_id, _type);
		return ReqResTimeoutTask.Create(new CommunityReq(token), PacketCode.RequestCode.Community, on_receive_friend_response);
	}

	public bool FriendRemoveRequest(int[] _player_ids, ResponseCallback _response_callback)
	{
		if (response_callback != null)
		{
			return false;
		}
		response_callback = _response_callback;

		if (use_ui_loading)
		{
			UILoadingManager.Instance.Show();
		}

		RemoveFriendReq token = new RemoveFriendReq(_player_ids);
		return ReqResTimeoutTask.Create(new CommunityReq(token), PacketCode.RequestCode.Community, on_receive_friend_response);
	}

	// 受信時
	void on_receive_friend_response(ReqResTimeoutResult _result, PacketBase _packet_base)
	{
		if (use_ui_loading)
		{
			UILoadingManager.Instance.Hide();
		}

		// On a timeout or any other non-success result, the callback receives null and is cleared
		// so that new requests are accepted.
		if (_result != ReqResTimeoutResult.Success)
		{
			// エラー
			if (response_callback != null)
			{
				response_callback(null);
				response_callback = null;
			}
			return;
		}

		// レスポンスパケットの型を作る
		CommunityRes res_packet = ReqResTimeoutTask.ResponsePacketCast<CommunityRes>(_packet_base);

		// A reply that does not cast to CommunityRes is treated the same as a failure.
		if (res_packet == null)
		{
			// エラー
			if (response_callback != null)
			{
				response_callback(null);
				response_callback = null;
			}
			return;
		}

		// 友達リスト残しとく
		if (res_packet.Command == CommunityCommandType.FRIEND_LIST)
		{
			FriendListRes friend_list_res = res_packet.CreateCommunityPacket<FriendListRes>();
			a_friend_list = friend_list_res.CreateFriendList();
		}

		// The callback is cleared only after it returns, so a request started from inside the
		// callback is refused.
		if (response_callback != null)
		{
			response_callback(res_packet);
			response_callback = null;
		}
	}

	/// <summary>
	/// Replaces the cache with a list obtained elsewhere; passing null makes IsCheckFriend return
	/// false.
	/// </summary>
	public void RegisterRetainResFriend(IFriend[] _a_friend)
	{
		a_friend_list = _a_friend;
	}

	/// <summary>
	/// Linear search of the cache: with friends 5 and 9 cached, 9 gives true and 7 gives false.
	/// </summary>
	public bool IsCheckFriend(int _player_id)
	{
		if (a_friend_list == null || a_friend_list.Length == 0)
		{
			return false;
		}

		for (int i = 0; i < a_friend_list.Length; ++i)
		{
			IFriend _friend = a_friend_list[i];
			if (_friend.PlayerId != _player_id)
			{
				continue;
			}

			return true;
		}

		return false;
	}
}
