/*
 * Carries a list of abyss factor entries as one packet value: each entry is a UnitPacket (an int
 * FactorId and a byte Level) flattened into its own code-keyed dictionary, and the outer packet
 * stores the array of those dictionaries under a single code. SetAbyssFactorPacket turns
 * UnitPackets into dictionaries through UnitPacket.GetPacket. GetAbyssFactorPacketList and
 * ForEachAbyssFactoryList go the other way, building a new UnitPacket from each stored dictionary.
 * So the outer GetPacket and SetValue only ever move the raw array.
 */
using System.Collections.Generic;
using Garnorex.Photon.Packet;

namespace Geo.Common.Packet.Utility
{
    /// <summary>
	/// 深淵反射習得通知
    /// </summary>
    [PacketAutoSerialize]
    public class LearnAbyssFactorPacket : Geo.Common.Packet.PacketContainerBase
    {
        /// <summary>@</summary>
        protected enum ParameterCode : byte
        {
            /// <summary>@</summary>
            AbyssFactorParameter = 0,
            /// <summary>@</summary>
            MAX_PARAMS_NUM = 1
        }

        /// <summary>ostpsck,ꐬ</summary>
        [PacketAutoSerialize]
        public class UnitPacket : Geo.Common.Packet.PacketContainerBase
        {
            /// <summary>@</summary>
            protected enum ParameterCode : byte
            {
                /// <summary>
                /// These values are the dictionary keys that SetValue reads and GetPacket writes,
                /// so renumbering them changes the layout on both sides.
                /// </summary>
                AbyssFactorId = 0,
                AbyssFactorLevel = 1,
                MAX_PARAMS_NUM = 2,
            }

            /// <summary>f[^p悤ɐݒ肷         /// </summary>
            /// <param name="parameters">Ŏw肳ꂽR[hɋLڂ         /// </param>	    
            /// <returns>p^CvĂꍇfalse;āAݒ肵true</returns>
            public override bool SetValue(Dictionary<byte, object> parameters)
            {
                // The direct casts throw KeyNotFoundException when a code is missing and
                // InvalidCastException when the boxed type differs. In the shown code the method
                // returns true or throws; it never returns false.
                FactorId = (int)parameters[(byte)ParameterCode.AbyssFactorId];
                // Unboxing needs an exact byte, so a level sent as a boxed int such as 3 throws
                // rather than converting.
                Level = (byte)parameters[(byte)ParameterCode.AbyssFactorLevel];
                return true;
            }

            /// <summary>f[^p悤ɐݒ肷         /// </summary>
            /// <returns>T[oɑM邽ߎDictionary^ɂĕԂ</returns>
            public override Dictionary<byte, object> GetPacket()
            {
                // A new dictionary is built on every call, so changing the result does not touch
                // this packet's properties.
                Dictionary<byte, object> ret = new Dictionary<byte, object>();

                ret[(byte)ParameterCode.AbyssFactorId] = FactorId;
                ret[(byte)ParameterCode.AbyssFactorLevel] = Level;

                return ret;
            }
            /// <summary>
            /// ID
            /// </summary>
            [PacketParameter(Code = (byte)ParameterCode.AbyssFactorId, IsOptional = false)]
            public int FactorId { get; set; }
            /// <summary>
            /// x
            /// </summary>
            [PacketParameter(Code = (byte)ParameterCode.AbyssFactorLevel, IsOptional = false)]
            public byte Level { get; set; }

            /// <summary>
            /// PUBLIC CONSTRUCTOR
            /// </summary>
            public UnitPacket()
            {
            }

            /// <summary>
            /// PUBLIC CONSTRUCTOR
            /// </summary>
            /// <param name="parameters">Packet content to be parsed</param>
            public UnitPacket(Dictionary<byte, object> parameters)
                : base(parameters)
            {
            }
        }
        /// <summary>
        /// [p@
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.AbyssFactorParameter, IsOptional = false)]
        public Dictionary<byte, object>[] AbyssFactorParameter { get; set; }

        /// <summary>
        /// SZbg
        /// </summary>
        /// <returns>oepbgf[^̔z</returns>
        public UnitPacket[] GetAbyssFactorPacketList()
        {
            int i = 0;
            // The result array has the same length as the stored array, and i keeps the write
            // position in step with the foreach order. A null AbyssFactorParameter throws here.
            var al = new UnitPacket[AbyssFactorParameter.Length];
            foreach (var p in AbyssFactorParameter)
            {
                // Each stored dictionary goes to the UnitPacket constructor that takes a
                // dictionary.
                al[i] = new UnitPacket(p);
                ++i;
            }
            return al;
        }

        /// <summary>
        /// SZbgݒ肷
        /// </summary>
        /// <param name="abyssFactorPaketList">oepbgf[^̔z</param>
        public void SetAbyssFactorPacket(UnitPacket[] abyssFactorPaketList)
        {
            // The stored array is replaced, not appended to. An empty input gives a zero-length
            // array, and a null input throws on Length.
            this.AbyssFactorParameter = new Dictionary<byte, object>[abyssFactorPaketList.Length];

            for (var i = 0; i < abyssFactorPaketList.Length; i++)
            {
                // Each entry is stored as its code-keyed dictionary rather than as the UnitPacket
                // object.
                AbyssFactorParameter[i] = abyssFactorPaketList[i].GetPacket();
            }
        }

        /// <summary>
        /// Ă񂳂̂ObhgłKvɉĎgB 
        /// </summary>
        /// <param name="packet"></param>
        public delegate void PacketDelegate(UnitPacket packet);

        /// <summary>
        /// Ă񂳂̂ObhgłKvɉĎgB 
        /// ZbVŃp[X@IEach
        /// </summary>
        /// <param name="_delegate_method">u锠̊FEach</param>
        public void ForEachAbyssFactoryList(PacketDelegate _delegate_method)
        {
            // A new UnitPacket is built for each entry on every pass, so changes the delegate
            // makes to it are not written back into AbyssFactorParameter.
            foreach (var e in AbyssFactorParameter)
            {
                _delegate_method(new UnitPacket(e));
            }
        }

        /// <summary>
        /// PUBLIC CONSTRUCTOR
        /// </summary>
        public LearnAbyssFactorPacket()
        {
            // Starts with an empty array so the list, ForEach and GetPacket methods work when no
            // entries have been set. The dictionary constructor does not assign it here.
            AbyssFactorParameter = new Dictionary<byte, object>[0];
        }

        /// <summary>
        /// PUBLIC CONSTRUCTOR
        /// </summary>
        /// <param name="parameters">Packet content to be parsed</param>
        public LearnAbyssFactorPacket(Dictionary<byte, object> parameters)
            : base(parameters)
        {
        }

        /// <summary>
        /// f[^p悤ɐݒ肷         /// </summary>
        /// <param name="parameters">Ŏw肳ꂽR[hɋLڂ         /// </param>	    
        /// <returns>p^CvĂꍇfalse;āAݒ肵true</returns>
        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            // The cast needs the exact array type Dictionary<byte, object>[]; for example, an
            // object[] throws InvalidCastException.
            AbyssFactorParameter = (Dictionary<byte, object>[])parameters[(byte)ParameterCode.AbyssFactorParameter];
            return true;
        }

        /// <summary>
        /// f[^p悤ɐݒ肷      /// </summary>
        /// <returns>T[oɑM邽ߎDictionary^ɂĕԂ</returns>
        public override Dictionary<byte, object> GetPacket()
        {
            Dictionary<byte, object> ret = new Dictionary<byte, object>();

            // The same array reference is stored, not a copy, so later changes to the array show
            // through the returned dictionary.
            ret[(byte)ParameterCode.AbyssFactorParameter] = AbyssFactorParameter;

            return ret;
        }
    }
}
