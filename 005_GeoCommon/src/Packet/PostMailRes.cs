/*
 * Response to posting mail under mail command Post. It carries only a ResultCode under key 0: the
 * server constructs it with the result, and the client reads Result after SetValue.
 */
namespace Geo.Common.Packet
{
	using Garnorex.Photon.Packet;
	using Geo.Common;
	using Geo.Common.GameParameter;
	using Geo.Common.PacketCode;
	using System.Collections.Generic;
	
	// PostMail
	[PacketAutoSerialize]
	public class PostMailRes : MailPacketBase
	{		
		private enum ParameterCode : byte
		{
			Result = 0
		}
		
		[PacketParameter(Code = (byte)ParameterCode.Result, IsOptional = false)]
		public PostMailRes.ResultCode Result
		{
			get;
			set;
		}

		// Methods
		public PostMailRes()
		{
		}

		public PostMailRes(PostMailRes.ResultCode _result)
		{
			Result = _result;
		}

		public PostMailRes(Dictionary<byte, object> _parameters) : base(_parameters)
		{
			
		}
		
		public override bool SetValue(Dictionary<byte, object> parameters)
		{
			// A missing key 0 throws KeyNotFoundException.
			Result = (PostMailRes.ResultCode)parameters[(byte)ParameterCode.Result];
			return true;
		}
        
		public override Dictionary<byte, object> GetPacket()
		{
			var dictionary = new Dictionary<byte, object>();
			
			dictionary[(byte)ParameterCode.Result] = Result;
			
			return dictionary;
		}
        
		public override MailCommandType Command
		{
			get { return MailCommandType.Post; }
		}
		
		/// <summary>
		/// The enum is byte-backed, so each code fits in a single byte on the wire. Success is 0,
		/// so a response made with the parameterless constructor reads as Success until Result is
		/// assigned.
		/// </summary>
		public enum ResultCode : byte
		{
			Success = 0,
			ImproperWord = 1,
			UnkownError = 2,
			FobbForbidden = 3,
		}
	}
}
