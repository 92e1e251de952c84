/*
 * Maps parameter code 0 to CurrentMoney, a required long, through the PacketParameter attribute.
 * The dictionary constructor passes received parameters to ResponsePacketBase.
 */
using System.Collections.Generic;
using Garnorex.Photon.Packet;
using Geo.Common.Packet;
using Geo.Common.PacketCode;

/// <summary>
/// 所持金応答: プレイヤーの所持金の全額（CreditManager はこの値で置き換える）。
/// </summary>
[PacketAutoSerialize]
public class MoneyDataResponse : ResponsePacketBase
{
	/// <summary>
	/// Codes are bytes to match the key type of the parameter dictionary.
	/// </summary>
	private enum ParameterCode : byte
	{
		CurrentMoney = 0,
	}

	public override ResponseCode PacketCode { get { return ResponseCode.MoneyData; } }

	/// <summary>現在の所持金</summary>
	[PacketParameter(Code = (byte)ParameterCode.CurrentMoney, IsOptional = false)]
	public long CurrentMoney { get; set; }

	public MoneyDataResponse() : base() { }

	public MoneyDataResponse(Dictionary<byte, object> _parameters)
		: base(_parameters)
	{
	}
}
