/*
 * Carries one arms skill's id and level as a byte-keyed parameter dictionary. SetValue reads the
 * dictionary into the properties, GetPacket writes them back, and a third constructor copies both
 * values from an IArmsSkillStatus.
 */
using System.Collections.Generic;
using Garnorex.Photon.Packet;
using Geo.Common.Item;
namespace Geo.Common.Packet {
  [PacketAutoSerialize]
	public class ArmsSkillPacket : PacketContainerBase
	{
    /// <summary>
    /// These values are the dictionary keys, so changing one changes the keys both sides read and
    /// write.
    /// </summary>
    private enum ParameterCode {

    	Id = 0,

    	Level = 1,

    	}

    private int mId;
    private byte mLevel;

    public override bool SetValue(Dictionary<byte, object> parameters)
    {
    	// An absent key leaves the current value, which is 0 on a new instance; a present value
    	// must unbox to int, or the cast throws.
    	if (parameters.ContainsKey((byte)ParameterCode.Id)) { Id = (int)parameters[(byte)ParameterCode.Id]; }
    	if (parameters.ContainsKey((byte)ParameterCode.Level)) { Level = (byte)parameters[(byte)ParameterCode.Level]; }

      return true;
		}

		public override Dictionary<byte, object> GetPacket()
		{
			Dictionary<byte, object> parameters = new Dictionary<byte, object>();
    	// Both keys are always written, so Id 7 and Level 3 give {0: 7, 1: 3}.
    	parameters[(byte)ParameterCode.Id] = Id;
    	parameters[(byte)ParameterCode.Level] = Level;

    	return parameters;
		}

    [PacketParameter(Code = (byte)ParameterCode.Id, IsOptional = true)]
    public int Id
    {
    	get { return mId; }
    	set { mId = value; }
    }
    [PacketParameter(Code = (byte)ParameterCode.Level, IsOptional = true)]
    public byte Level
    {
    	get { return mLevel; }
    	set { mLevel = value; }
    }

    public ArmsSkillPacket() : base() { }
    public ArmsSkillPacket(Dictionary<byte, object> _parameters) : base(_parameters) { }
     public ArmsSkillPacket(IArmsSkillStatus _original)
    {
    	Id = _original.Id;
    	Level = _original.Level;
    	}
  }
}
