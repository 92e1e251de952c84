/*
 * Party sub-packet for command RequestAnswer that carries a player id and a mail id. It travels as
 * the parameter dictionary of PartyReq or PartyRes. GetPacket writes the two ints under keys 0 and
 * 1, and SetValue reads them back under the same keys, so both methods must change together.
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
	public class PartyRequestAnswerReq : PartyPacketBase
	{
		
		/// <summary>
		/// The enum is int-backed, but every use casts it to byte, so each code must stay within 0
		/// to 255.
		/// </summary>
		private enum ParameterCode : int
		{
			PlayerId = 0,
			MailId = 1,
		}
		
		[PacketParameter(Code = (byte)ParameterCode.PlayerId, IsOptional = false)]
		public int PlayerId
		{
			get;
			set;
		}
		
		[PacketParameter(Code = (byte)ParameterCode.MailId, IsOptional = false)]
		public int MailId
		{
			get;
			set;
		}

		/// <summary>
		/// CreatePartyPacket's new() constraint needs this constructor: it makes an empty instance
		/// and then fills it with SetValue.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public PartyRequestAnswerReq()
		{
		}
		
		public PartyRequestAnswerReq(int _playerId,int _mailId)
		{
			PlayerId = _playerId;
			MailId = _mailId;
		}
		
		public PartyRequestAnswerReq(Dictionary<byte, object> _parameters) : base(_parameters)
		{
		}
		
		public override bool SetValue(Dictionary<byte, object> parameters)
		{
			// Each value must be a boxed int. Unboxing a boxed long or short here throws
			// InvalidCastException.
			PlayerId = (int)parameters[(byte)ParameterCode.PlayerId];
			MailId = (int)parameters[(byte)ParameterCode.MailId];
			return true;
		}
		
		public override Dictionary<byte, object> GetPacket()
		{
			var dictionary = new Dictionary<byte, object>();
			
			dictionary[(byte)ParameterCode.PlayerId] = PlayerId;
			dictionary[(byte)ParameterCode.MailId] = MailId;
			
			return dictionary;
		}

		/// <summary>
		/// The command is fixed, so a wrapping PartyReq or PartyRes always reports RequestAnswer
		/// for this packet.
		/// </summary>
		public override PartyCommandType Command
		{
			get { return PartyCommandType.RequestAnswer; }
		}
	}
}
