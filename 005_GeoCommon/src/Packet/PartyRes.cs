/*
 * Response-side counterpart of PartyReq, sent under response code Party. It holds the sub-packet's
 * command type under key 0 and the sub-packet's parameter dictionary under key 1. The server wraps
 * a PartyPacketBase through the constructor. The client fills it with SetValue and rebuilds the
 * sub-packet with CreatePartyPacket. The key numbers match PartyReq even though the enum member
 * has a different name.
 */
namespace Geo.Common.Packet
{
	using Garnorex.Photon.Packet;
	using Geo.Common;
	using Geo.Common.GameParameter;
	using Geo.Common.PacketCode;
	using System.ComponentModel;
	using System.Collections.Generic;
	
	[PacketAutoSerialize]
	public class PartyRes : ResponsePacketBase
	{		
		private enum ParameterCode : byte
		{
			CommandType = 0,
			Parameter = 1,
		}

		[PacketParameter(Code = (byte)ParameterCode.CommandType, IsOptional = false)]
		public PartyCommandType Command
		{
			get;
			set;
		}

		/// <summary>
		/// The attributes hide the raw dictionary from designers and IntelliSense, so callers go
		/// through the constructor and CreatePartyPacket.
		/// </summary>
		[PacketParameter(Code = (byte)ParameterCode.Parameter, IsOptional = false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public Dictionary<byte, object> PacketParamter
		{
			get;
			set;
		}

		public PartyRes()
		{
		}

		public PartyRes(PartyPacketBase _packet)
		{
			// The command and the dictionary are taken from the same packet, so the receiver can
			// pick the matching T for CreatePartyPacket.
			Command = _packet.Command;
			PacketParamter = _packet.GetPacket();
		}

		public T CreatePartyPacket<T>() where T : PartyPacketBase, new()
		{
			// The caller must choose T to match Command, since nothing here compares them.
			// PacketParamter must be set before this call.
			var p = new T();
			p.SetValue(PacketParamter);
			return p;
		}
		
		public PartyRes(Dictionary<byte, object> _parameters) : base(_parameters)
		{
			
		}

		public override bool SetValue(Dictionary<byte, object> parameters)
		{
			Command = (PartyCommandType)parameters[(byte)ParameterCode.CommandType];
			// Both keys are required. A missing key throws KeyNotFoundException, and a value of
			// the wrong type throws InvalidCastException.
			PacketParamter = (Dictionary<byte, object>)parameters[(byte)ParameterCode.Parameter];
			return true;
		}

		public override Dictionary<byte, object> GetPacket()
		{
			var dictionary = new Dictionary<byte, object>();

			dictionary[(byte)ParameterCode.CommandType] = Command;
			dictionary[(byte)ParameterCode.Parameter] = PacketParamter;
			
			return dictionary;
		}

		public override ResponseCode PacketCode
		{
			get { return ResponseCode.Party; }
		}
	}
}
