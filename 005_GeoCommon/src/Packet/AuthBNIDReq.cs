/*
 * Marked obsolete, this packet reports code 2 and carries a single string Id under key 11, which
 * SetValue and GetPacket move between the property and the dictionary.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;
namespace Geo.Common.Packet {

  [Obsolete]
  [PacketAutoSerialize]
	public class AuthBNIDReq : PacketBase
	{
    private enum ParameterCode  : byte{
    	Id = 11,
    	}

   	public override Byte Code{ get { return 2; } }

    private string mId;

    public override bool SetValue(Dictionary<byte, object> parameters)
    {
    	// The Id key is required: if it is missing the indexer throws KeyNotFoundException, and if
    	// the value is not a string the cast throws.
    	Id = (string)parameters[(byte)ParameterCode.Id];

      return true;
		}

		public override Dictionary<byte, object> GetPacket()
		{
			Dictionary<byte, object> parameters = new Dictionary<byte, object>();
    	parameters[(byte)ParameterCode.Id] = Id;

    	return parameters;
		}

    [PacketParameter(Code = (byte)ParameterCode.Id, IsOptional = false)]
    public string Id
    {
    	get { return mId; }
    	set { mId = value; }
    }

    public AuthBNIDReq() : base() { }
    public AuthBNIDReq(Dictionary<byte, object> _parameters) : base(_parameters) { }
  }
}
