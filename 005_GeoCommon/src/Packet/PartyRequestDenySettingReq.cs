/*
 * Party sub-packet for command RequestDenySetting that carries a single int, Flag, under key 0.
 * Like the other party sub-packets, it is wrapped by PartyReq or PartyRes. On the receiving side,
 * CreatePartyPacket rebuilds it with the parameterless constructor followed by SetValue.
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
	public class PartyRequestDenySettingReq : PartyPacketBase
	{
		
		private enum ParameterCode : int
		{
			Flag = 0,
		}
		
		[PacketParameter(Code = (byte)ParameterCode.Flag, IsOptional = false)]
		public int Flag
		{
			get;
			set;
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public PartyRequestDenySettingReq()
		{
		}
		
		public PartyRequestDenySettingReq(int _flag)
		{
			Flag = _flag;
		}
		
		public PartyRequestDenySettingReq(Dictionary<byte, object> _parameters) : base(_parameters)
		{
		}
		
		public override bool SetValue(Dictionary<byte, object> parameters)
		{
			// If key 0 is absent this throws KeyNotFoundException, and if the value is not a boxed
			// int it throws InvalidCastException.
			Flag = (int)parameters[(byte)ParameterCode.Flag];
			return true;
		}
		
		public override Dictionary<byte, object> GetPacket()
		{
			var dictionary = new Dictionary<byte, object>();
			
			dictionary[(byte)ParameterCode.Flag] = Flag;
			return dictionary;
		}

		public override PartyCommandType Command
		{
			get { return PartyCommandType.RequestDenySetting; }
		}
	}
}
