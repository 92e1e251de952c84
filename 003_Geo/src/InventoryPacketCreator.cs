/*
 * Supplies one factory per inventory, shop and weapon response code, each returning a new empty
 * packet of the matching response type. InventorySystem.RegisterPacket registers all eight
 * response factories. The item-use factory also builds the item-use event packet, so a single
 * instance of it is registered under both the response code and the event code. Only the
 * inventory-list and item-use creators offer a static method that binds a typed handler to their
 * code, in the WorldEntered state, through CommunicationBehaviour.
 */
using System;

using Geo.Common;
using Geo.Common.GameParameter;
using Geo.Common.Packet;
using Geo.Client.Comm;

using Garnorex.Photon.Packet;

/// <summary>
/// インベントリ一覧取得レスポンス作成
/// </summary>
public class InventoryListPacketCreator : IResponsePacketCreator
{
	/// <summary>
	/// Each call returns a new instance, so every received reply is given its own object.
	/// </summary>
	public PacketBase CreateResponsePacket()
	{
		return new InventoryListRes();
	}

	/// <summary>
	/// メソッドを登録する
	/// </summary>
	/// <param name="_action"></param>
	public static void RegisterResponseDelegate(System.Action<InventoryListRes> _action)
	{
		CommunicationBehaviour.Instance.RegisterResponseDelegate(ConnectionState.WorldEntered,
			  PacketCode.ResponseCode.InventoryList, _action
			  );
	}
}

/// <summary>
/// アイテム使用レスポンス
/// </summary>
public class UseItemPacketCreator : IResponsePacketCreator, IEventPacketCreator
{
	public PacketBase CreateResponsePacket()
	{
		return new UseItemRes();
	}

	/// <summary>
	/// Builds the packet for the item-use event code, which is a different type from the item-use
	/// reply.
	/// </summary>
	public PacketBase CreateEventPacket()
	{
		return new UseItemAnyoneEvent();
	}

	/// <summary>
	/// メソッドを登録する
	/// </summary>
	/// <param name="_action"></param>
	public static void RegisterResponseDelegate(System.Action<UseItemRes> _action)
	{
		// CommunicationBehaviour casts the received packet to UseItemRes before calling the
		// action, and a handler registered here receives only replies, never the item-use event.
		CommunicationBehaviour.Instance.RegisterResponseDelegate(ConnectionState.WorldEntered,
			  PacketCode.ResponseCode.UseItem, _action
			  );
	}
}

/// <summary>
/// アイテム破棄レスポンス
/// </summary>
public class DisposeItemPacketCreator : IResponsePacketCreator
{
	public PacketBase CreateResponsePacket()
	{
		return new DisposeItemRes();
	}
}


/// <summary>
/// アイテムムーブリクエスト
/// </summary>
public class InventoryItemMovePacketCreator : IResponsePacketCreator
{
	public PacketBase CreateResponsePacket()
	{

		return new InventoryItemMoveRes();
	}
}

/// <summary>
/// アイテム売るリクエスト
/// </summary>
public class InventoryItemSellPacketCreator : IResponsePacketCreator
{
	/// <summary>
	/// Handles the ShopItemSell code despite the class name, and builds the shop sell response
	/// type.
	/// </summary>
	public PacketBase CreateResponsePacket()
	{

		return new ShopItemSellRes();
	}
}


/// <summary>
/// アイテム買うリクエスト
/// </summary>
public class ShopItemBuyPacketCreator : IResponsePacketCreator
{
	public PacketBase CreateResponsePacket()
	{

		return new ShopItemBuyRes();
	}
}


/// <summary>
/// 武器強化リクエスト
/// </summary>
public class ArmsGradeUpPacketCreator : IResponsePacketCreator
{
	public PacketBase CreateResponsePacket()
	{
		return new ArmsGradeUpRes();
	}

}

/// <summary>
/// 武器修復リクエスト
/// </summary>
public class ArmsRepairPacketCreator : IResponsePacketCreator
{
	public PacketBase CreateResponsePacket()
	{
		return new ArmsRepairRes();
	}

}

/// <summary>
/// Not public, unlike the equipment registrar, so it can be reached only from within its own
/// assembly.
/// </summary>
class InventorySystem
{
	public static void RegisterPacket()
	{
		// Each code is paired with its creator; swapping two pairs would make PacketFactory build
		// the wrong packet type for those codes.
		PacketFactory.RegisterResponsePacket(PacketCode.ResponseCode.InventoryList, new InventoryListPacketCreator());
		PacketFactory.RegisterResponsePacket(PacketCode.ResponseCode.DisposeItem, new DisposeItemPacketCreator());
		PacketFactory.RegisterResponsePacket(PacketCode.ResponseCode.InventoryItemMove, new InventoryItemMovePacketCreator());
		PacketFactory.RegisterResponsePacket(PacketCode.ResponseCode.ShopItemSell, new InventoryItemSellPacketCreator());
		PacketFactory.RegisterResponsePacket(PacketCode.ResponseCode.ShopItemBuy, new ShopItemBuyPacketCreator());
		PacketFactory.RegisterResponsePacket(PacketCode.ResponseCode.ArmsGradeUp, new ArmsGradeUpPacketCreator());
		PacketFactory.RegisterResponsePacket(PacketCode.ResponseCode.ArmsRepair, new ArmsRepairPacketCreator());
		// One instance serves both the response table and the event table because it implements
		// both creator interfaces.
		UseItemPacketCreator use_item_creator = new UseItemPacketCreator();
		PacketFactory.RegisterResponsePacket(PacketCode.ResponseCode.UseItem, use_item_creator);
		// Registered as an event, so packets with this event code are built as UseItemAnyoneEvent.
		PacketFactory.RegisterEventPacket(PacketCode.EventCode.UseItem, use_item_creator);
	}
}
