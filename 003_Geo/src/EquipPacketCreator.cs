/*
 * Maps the equipment list and equipment change response codes to factories that each build an
 * empty response packet of the matching type. RegisterPacket puts both factories into
 * PacketFactory. The static RegisterResponseDelegate methods attach a typed handler to the same
 * codes through CommunicationBehaviour, which casts each received packet to the handler's type
 * before calling it.
 */
using System;

using Geo.Common;
using Geo.Common.GameParameter;
using Geo.Common.Packet;
using Geo.Client.Comm;

using Garnorex.Photon.Packet;

public class EquipListPacketCreator : IResponsePacketCreator
{
	public PacketBase CreateResponsePacket()
	{
		return new EquipListRes();
	}

	/// <summary>
	/// メソッドを登録する
	/// </summary>
	/// <param name="_action"></param>
	public static void RegisterResponseDelegate(System.Action<EquipListRes> _action)
	{
		// The handler is bound only for the WorldEntered connection state.
		CommunicationBehaviour.Instance.RegisterResponseDelegate(ConnectionState.WorldEntered,
			  PacketCode.ResponseCode.EquipList, _action
			  );
	}
}

public class EquipChangePacketCreator : IResponsePacketCreator
{
	public PacketBase CreateResponsePacket()
	{
		return new EquipChangeRes();
	}

	/// <summary>
	/// メソッドを登録する
	/// </summary>
	/// <param name="_action"></param>
	public static void RegisterResponseDelegate(System.Action<EquipChangeRes> _action)
	{
		CommunicationBehaviour.Instance.RegisterResponseDelegate(ConnectionState.WorldEntered,
			  PacketCode.ResponseCode.EquipChange, _action
			  );
	}
}

public class EquipSystem
{
	/// <summary>
	/// Must run before equipment replies arrive, or PacketFactory has no creator for these codes.
	/// </summary>
	public static void RegisterPacket()
	{
		PacketFactory.RegisterResponsePacket(PacketCode.ResponseCode.EquipList, new EquipListPacketCreator());
		PacketFactory.RegisterResponsePacket(PacketCode.ResponseCode.EquipChange, new EquipChangePacketCreator());
	}
}
