/*
 * Filters received packets by code and type for several comm managers. CheckAndGet returns null
 * for a null packet, for a code mismatch, or for a packet that is not a T, so callers need to test
 * only one result. Each partial class wraps it under a private name. Field3DCommManager adds a
 * response variant that also yields null unless the request finished successfully.
 */
using Garnorex.Photon.Packet;
using Geo.Common.PacketCode;

/// <summary>
/// イベントパケットの確認( コードが一致して型も合えばそのパケット、違えば null )
/// 各 *CommManager の受信処理が使う
/// </summary>
public static class CommManagerEventPacket
{
	public static T CheckAndGet<T>( EventCode _code, PacketBase _packet_base ) where T : PacketBase
	{
		if( null == _packet_base )
		{
			return null;
		}
		if( (EventCode)_packet_base.Code != _code )
		{
			return null;
		}
		// "as" gives null instead of throwing when the code matches but the packet has another
		// type.
		return _packet_base as T;
	}
}

public partial class Field3DCommManager
{
	private static T check_and_get_packet<T>( EventCode _code, PacketBase _packet_base ) where T : PacketBase
	{
		return CommManagerEventPacket.CheckAndGet<T>( _code, _packet_base );
	}

	/// <summary>
	/// レスポンスの確認( 正常に受信して型も合えばそのパケット、違えば null )
	/// </summary>
	private static T check_and_get_responce_packet<T>( ReqResTimeoutResult _result, PacketBase _packet_base ) where T : PacketBase
	{
		// Timeouts and other non-success results return null before the cast is tried.
		if( ReqResTimeoutResult.Success != _result )
		{
			return null;
		}
		return ReqResTimeoutTask.ResponsePacketCast<T>( _packet_base );
	}
}

public partial class NewsEventCommManager
{
	private static T check_and_get_packet<T>( EventCode _code, PacketBase _packet_base ) where T : PacketBase
	{
		return CommManagerEventPacket.CheckAndGet<T>( _code, _packet_base );
	}
}

public partial class OrderEventCommManager
{
	private static T check_and_get_packet<T>( EventCode _code, PacketBase _packet_base ) where T : PacketBase
	{
		return CommManagerEventPacket.CheckAndGet<T>( _code, _packet_base );
	}
}

public partial class PartyEventCommManager
{
	private static T check_and_get_packet<T>( EventCode _code, PacketBase _packet_base ) where T : PacketBase
	{
		return CommManagerEventPacket.CheckAndGet<T>( _code, _packet_base );
	}
}
