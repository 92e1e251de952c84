/*
 * Carries no parameters of its own. The MoneyData request code identifies it, and the dictionary
 * constructor hands received parameters to the base class.
 */
using System.Collections.Generic;
using Garnorex.Photon.Packet;
using Geo.Common.Packet;
using Geo.Common.PacketCode;

/// <summary>
/// 所持金要求: サーバーにプレイヤーの現在の所持金を求める。応答は MoneyDataResponse。
/// </summary>
[PacketAutoSerialize]
public class MoneyDataRequest : RequestPacketBase
{
	public override RequestCode PacketCode { get { return RequestCode.MoneyData; } }

	public MoneyDataRequest() : base() { }

	public MoneyDataRequest(Dictionary<byte, object> _parameters)
		: base(_parameters)
	{
	}
}
