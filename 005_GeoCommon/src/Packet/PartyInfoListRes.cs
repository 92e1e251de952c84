/*
 * Response carrying a list of party infos. Each IPartyInfo becomes a PartyInfoStatusPacket
 * parameter dictionary, and the array is stored under key 0. CreatePartyInfoList wraps each stored
 * dictionary back in a PartyInfoStatusPacket, and the reported command is
 * PartyCommandType.InfoList.
 */
using System.Collections.Generic;
using Garnorex.Photon.Packet;
using Geo.Common.GameParameter;

namespace Geo.Common.Packet
{
	[PacketAutoSerialize]
	public class PartyInfoListRes : PartyPacketBase
	{
		private enum ParameterCode : int {
			PartyParameters = 0,		// 0
		}

		public PartyInfoListRes()
		{
		}

		public PartyInfoListRes(IPartyInfo[] _partyinfo)
		{
			// A null array throws here, while an empty one gives an empty PartyParameters.
			PartyParameters =new Dictionary<byte,object>[_partyinfo.Length];
			for(int i = 0 ; i < _partyinfo.Length ; i++)
			{
				PartyParameters[i] = (new PartyInfoStatusPacket(_partyinfo[i]).GetPacket());
			}
		}
		
		public PartyInfoListRes(Dictionary<byte, object> _parameters) : base (_parameters)
		{

		}
		
		public IPartyInfo[] CreatePartyInfoList()
		{
			// PartyParameters must already be set by the array constructor or by SetValue, because
			// a null array throws here.
			IPartyInfo[] _retdto = new IPartyInfo[PartyParameters.Length];
			
			for (int i = 0 ; i < PartyParameters.Length ; i++)
			{
				_retdto[i] = new PartyInfoStatusPacket(PartyParameters[i]);
			}
			
			return _retdto;
		}		

		public override bool SetValue (Dictionary<byte, object> parameters)
		{
			PartyParameters		= (Dictionary<byte, object>[])parameters[(byte)ParameterCode.PartyParameters];
			return true;
		}
		
		public override Dictionary<byte, object> GetPacket ()
		{
			var dic = new Dictionary<byte, object> ();
			dic[(byte)ParameterCode.PartyParameters] 	= PartyParameters;
			return dic;
		}
		
		public override PartyCommandType Command {
			get {
				return PartyCommandType.InfoList;
			}
		}
		[PacketParameter (Code = (byte)ParameterCode.PartyParameters, IsOptional = false)]
		public Dictionary<byte, object>[] PartyParameters { get; set; }
	}
}
