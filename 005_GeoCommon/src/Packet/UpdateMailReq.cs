/*
 * Asks to apply changes to mails in one mailbox. Each change is turned into its own parameter
 * dictionary by ModifiedMail.GetPacket and stored under keys 0, 1, 2… in a nested dictionary,
 * which travels as the ModifiedList value. GetModified turns those nested dictionaries back into
 * ModifiedMail objects. The Command property ties both this class and UpdateMailRes to
 * MailCommandType.Update.
 */
using System.Collections.Generic;
using Geo.Common.PacketCode;
using Geo.Common.GameParameter;

namespace Geo.Common.Packet
{
    [PacketAutoSerialize]
    public class UpdateMailReq : MailPacketBase
    {
        public enum ParameterCode : byte
        {
            BoxType = 0,
            ModifiedList = 1,
        }

        //---
        //Public
        //---

        override public bool SetValue(Dictionary<byte, object> parameters)
        {
            // Both keys are required, and the nested list must be a Dictionary<byte, object> or
            // the cast throws.
            BoxType = (MailBoxType)parameters[(byte)ParameterCode.BoxType];
            ModifiedParameters = (Dictionary<byte, object>)parameters[(byte)ParameterCode.ModifiedList];
            return true;
        }

        public override Dictionary<byte, object> GetPacket()
        {
            Dictionary<byte, object> parameters = new Dictionary<byte, object>();

            parameters[(byte)ParameterCode.BoxType] = BoxType;
            parameters[(byte)ParameterCode.ModifiedList] = ModifiedParameters;

            return parameters;
        }

        public override MailCommandType Command
        {
            get { return MailCommandType.Update; }
        }

        [Garnorex.Photon.Packet.PacketParameter(Code = (byte)ParameterCode.BoxType)]
        public MailBoxType BoxType { get; set; }

        [Garnorex.Photon.Packet.PacketParameter(Code = (byte)ParameterCode.ModifiedList)]
        public Dictionary<byte, object> ModifiedParameters { get; set; }

        public UpdateMailReq()
            : base()
        {
        }

        /// <summary>
        /// A single change is wrapped in a one-element ModifiedMail array, which binds to the
        /// ModifiedMail[] overload below.
        /// </summary>
        public UpdateMailReq(MailBoxType _boxType, IModifiedMail _modified)
            : this(_boxType, new ModifiedMail[] { new ModifiedMail(_modified) })
        {
        }

        public UpdateMailReq(MailBoxType _boxType, IModifiedMail[] _modified)
            : base()
        {
            BoxType = _boxType;
			ModifiedParameters = new Dictionary<byte,object>();
			// Keys are the array index cast to byte. A 257th change, at index 256, wraps to key 0,
			// and Add throws an ArgumentException for the duplicate key. A null array throws when
			// Length is read.
			for(int i = 0; i < _modified.Length; i++)
			{
				ModifiedParameters.Add((byte)i, new ModifiedMail(_modified[i]).GetPacket());
			}
        }

        public UpdateMailReq(MailBoxType _boxType, ModifiedMail[] _modified)
            : base()
        {
            BoxType = _boxType;
			ModifiedParameters = new Dictionary<byte, object>();
			for(int i = 0; i < _modified.Length; i++)
			{
				ModifiedParameters.Add((byte)i, _modified[i].GetPacket());
			}
        }

        public UpdateMailReq(Dictionary<byte, object> _parameters)
            : base(_parameters)
        {
        }
        public IModifiedMail[] GetModified()
        {
            // The result has one entry per nested dictionary, in the dictionary's enumeration
            // order. An instance whose ModifiedParameters is null throws here.
            ModifiedMail[] mails = new ModifiedMail[ModifiedParameters.Count];
            int index = 0;
            foreach (object obj in ModifiedParameters.Values)
            {
                mails[index] = new ModifiedMail(obj as Dictionary<byte,object>);
                index++;
            }
            return mails;
        }
    }
}
