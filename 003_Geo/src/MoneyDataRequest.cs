using System.Collections.Generic;
using Garnorex.Photon.Packet;
using Geo.Common.Packet;
using Geo.Common.PacketCode;

/// <summary>
/// 所持金要求: asks the server for the player's current credit; it answers with MoneyDataResponse.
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
