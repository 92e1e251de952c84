/*
 * Reports packet code 2 and carries one RequestResult under key 126. SetValue and GetPacket move
 * that value between the property and the dictionary.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;
using Geo.Common.GameParameter;
namespace Geo.Common.Packet {

  [PacketAutoSerialize]
	public class AuthBNIDRes : PacketBase
	{
    private enum ParameterCode  : byte{
    	Result = 126,
    	}

   	/// <summary>
   	/// Returns 2, the same code that AuthBNIDReq reports.
   	/// </summary>
   	public override Byte Code{ get { return 2; } }

    private RequestResult mResult;

    public override bool SetValue(Dictionary<byte, object> parameters)
    {
    	// Key 126 is required, so a missing key throws KeyNotFoundException; a value that does not
    	// unbox to RequestResult makes the cast throw.
    	Result = (RequestResult)parameters[(byte)ParameterCode.Result];

      return true;
		}

		public override Dictionary<byte, object> GetPacket()
		{
			Dictionary<byte, object> parameters = new Dictionary<byte, object>();
    	parameters[(byte)ParameterCode.Result] = Result;

    	return parameters;
		}

    [PacketParameter(Code = (byte)ParameterCode.Result, IsOptional = false)]
    public RequestResult Result
    {
    	get { return mResult; }
    	set { mResult = value; }
    }

    public AuthBNIDRes() : base() { }
    public AuthBNIDRes(Dictionary<byte, object> _parameters) : base(_parameters) { }
  }
}
