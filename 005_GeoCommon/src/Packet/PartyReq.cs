/*
 * Carries one party sub-packet inside a generic party request sent under request code Party. The
 * sub-packet's command type goes under key 0 and its parameter dictionary under key 1. The sender
 * builds it from a PartyPacketBase, copying that packet's Command and GetPacket output. The
 * receiver fills it through SetValue, then calls CreatePartyPacket with the concrete type that
 * matches Command to rebuild the sub-packet.
 */
namespace Geo.Common.Packet
{
	using Garnorex.Photon.Packet;
	using Geo.Common;
	using Geo.Common.GameParameter;
	using Geo.Common.PacketCode;
	using System.Collections.Generic;
	
	[PacketAutoSerialize]
	public class PartyReq : RequestPacketBase
	{		
		private enum ParameterCode : byte
		{
			CommandType = 0,
			PacketParamter = 1,
		}

		[PacketParameter(Code = (byte)ParameterCode.CommandType, IsOptional = false)]
		public PartyCommandType Command
		{
			get;
			set;
		}

		[PacketParameter(Code = (byte)ParameterCode.PacketParamter, IsOptional = false)]
		public Dictionary<byte, object> PacketParamter
		{
			get;
			set;
		}

		public PartyReq()
		{
			
		}

		public PartyReq(PartyPacketBase _packet)
		{
			// Command tells the receiver which concrete type to pass to CreatePartyPacket, so it
			// must come from the same packet as the dictionary.
			Command = _packet.Command;
			PacketParamter = _packet.GetPacket();
		}

		/// <summary>
		/// パーティのリクエストパケットを生成
		/// </summary>
		public T CreatePartyPacket<T>() where T : PartyPacketBase, new()
		{
			// T is not checked against Command, and PacketParamter must already be set. For
			// RequestAnswer the caller picks PartyRequestAnswerReq, whose SetValue then reads keys
			// 0 and 1 from PacketParamter.
			var p = new T();
			p.SetValue(PacketParamter);
			return p;
		}

		public PartyReq(Dictionary<byte, object> _parameters) : base(_parameters)
		{
			
		}

		public override bool SetValue(Dictionary<byte, object> parameters)
		{
			// A missing key throws KeyNotFoundException, and a value of another type throws
			// InvalidCastException.
			Command = (PartyCommandType)parameters[(byte)ParameterCode.CommandType];
			PacketParamter = (Dictionary<byte, object>)parameters[(byte)ParameterCode.PacketParamter];
			return true;
		}

		public override Dictionary<byte, object> GetPacket()
		{
			var dictionary = new Dictionary<byte, object>();

			// These keys match the ones SetValue reads, so GetPacket output round-trips through
			// SetValue.
			dictionary[(byte)ParameterCode.CommandType] = Command;
			dictionary[(byte)ParameterCode.PacketParamter] = PacketParamter;
			
			return dictionary;
		}

		public override RequestCode PacketCode
		{
			get { return RequestCode.Party; }
		}
	}
}
