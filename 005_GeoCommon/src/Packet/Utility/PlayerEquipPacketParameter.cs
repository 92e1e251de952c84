/*
 * Carries a player's equipment keyed by part: EquipParameter maps each EquipPartsType (as a byte)
 * to the serialized dictionary of an EquipPacket, and two optional flags travel alongside it. The
 * SetEquipPacket overloads write entries through EquipPacket.GetPacket. The Get and ForEach
 * methods rebuild an EquipPacket from each stored dictionary. SetValue reads the equipment map as
 * required and each flag only when its key is present, while GetPacket always writes all three.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;
using Geo.Common.GameParameter;

namespace Geo.Common.Packet.Utility
{

    /// <summary>
    /// ppacket pbg
    /// </summary>
    [PacketAutoSerialize]
    public class PlayerEquipPacketParameter : Geo.Common.Packet.PacketContainerBase
    {
        /// <summary>
        /// @
        /// </summary>
        protected enum ParameterCode : byte
        {
            /// <summary>
            /// These codes are the top-level dictionary keys. They are separate from the
            /// EquipPartsType keys used inside EquipParameter.
            /// </summary>
            EquipParameter = 0,
            /// <summary>
            /// The two flags are marked optional, and SetValue reads each one only when its key
            /// exists.
            /// </summary>
            IsOpenedPredatorUnitSub1 = 1,
            IsOpenedPredatorUnitSub2 = 2,
            MAX_PARAMS_NUM = 3

        }
        /// <summary>
        /// fBV
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.EquipParameter, IsOptional = false)]
        public Dictionary<byte, object> EquipParameter { get; set; }
        /// <summary>
        /// \^sub1Ή
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.IsOpenedPredatorUnitSub1, IsOptional = true)]
        public bool IsOpenedPredatorUnitSub1 { get; set; }

        /// <summary>
        /// \^sub2Ή
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.IsOpenedPredatorUnitSub2, IsOptional = true)]
        public bool IsOpenedPredatorUnitSub2 { get; set; }

        /// <summary>
        /// fBVZbgp`Ԃ
        /// </summary>
        /// <returns> fBVZbgp`</returns>
        public Dictionary<EquipPartsType, EquipPacket> GetEquipPacketDictionary()
        {
            // The capacity is preset to the entry count. A stored value that is not a dictionary
            // becomes null through "as", and that null is passed to EquipPacket.
            Dictionary<EquipPartsType, EquipPacket> dic = new Dictionary<EquipPartsType, EquipPacket>(this.EquipParameter.Count);

            foreach (var fi in this.EquipParameter)
            {
                dic.Add((EquipPartsType)fi.Key, new EquipPacket(fi.Value as Dictionary<byte, object>));
            }

            return dic;
        }

		/// <summary>
        /// Ă񂳂̂ObhgłKvɉĎgB
        /// </summary>
        /// <param name="_delegate_method"></param>
        public void ForEachEquipPacketDictionary(PlayerEquipPacketDelegate _delegate_method)
        {
            // This overload uses a direct cast, so a non-dictionary value throws
            // InvalidCastException instead of becoming null as in the other readers.
            foreach(var fi in this.EquipParameter)
            {
                _delegate_method((EquipPartsType)fi.Key, new EquipPacket((Dictionary<byte, object>)fi.Value));
            }
        }

        /// <summary>
        /// ForEachEquipPacketDictionarygp
        /// </summary>
        /// <param name="_action"></param>
        public void ForEachEquipPacketDictionary(Action<EquipPartsType,long,int> _action) { 
            foreach (var fi in this.EquipParameter)
            {
                // Only the unique ID and the master ID of each rebuilt packet reach the action,
                // along with the part type.
                var packet=new EquipPacket(fi.Value as Dictionary<byte, object>);
                _action.Invoke((EquipPartsType)fi.Key, packet.ItemUniqueID, packet.ItemMasterID);
            }
        }


        /// <summary>
        /// fBVZbgp`
        /// </summary>
        /// <param name="_parameter">fBVZbgp`</param>
        public void SetEquipPacket(Dictionary<EquipPartsType, EquipPacket> _parameter)
        {
            // Merges into the existing map: parts named in _parameter are overwritten, and all
            // other parts already stored are kept.
            foreach (var fi in _parameter)
            {
                this.EquipParameter[(byte)fi.Key] = fi.Value.GetPacket();
            }
        }

        /// <summary>
        /// fBVZbgp`
        /// </summary>
        /// <param name="_equip_paket">fBVZbgp`</param>
        public void SetEquipPacket(EquipPartsType _parts_type, EquipPacket _equip_paket)
        {
            // The indexer adds the part or replaces an existing entry for it; it never throws on a
            // duplicate.
            this.EquipParameter[(byte)_parts_type] = _equip_paket.GetPacket();
        }

        /// <summary>
        /// PUBLIC CONSTRUCTOR
        /// </summary>
        public PlayerEquipPacketParameter()
        {
            // The map starts empty so the Set methods have a dictionary to write into. The
            // dictionary constructor does not assign it here.
            this.EquipParameter = new Dictionary<byte, object>();
        }

        /// <summary>
        /// PUBLIC CONSTRUCTOR
        /// </summary>
        /// <param name="parameters">Packet content to be parsed</param>
        public PlayerEquipPacketParameter(Dictionary<byte, object> parameters)
            : base(parameters)
        {
        }

        /// <summary>
        /// f[^p悤ɐݒ肷         /// </summary>
        /// <param name="parameters">Ŏw肳ꂽR[hɋLڂ         /// </param>	    
        /// <returns>p^CvĂꍇfalse;āAݒ肵true</returns>
        public override bool SetValue(Dictionary<byte, object> parameters)
        {
			// ppacket
			this.EquipParameter = (Dictionary<byte, object>)parameters[(byte)ParameterCode.EquipParameter];
			// When a flag's key is absent, its current value is kept, which is false on a fresh
			// object.
			if(parameters.ContainsKey((byte)ParameterCode.IsOpenedPredatorUnitSub1 ))
				this.IsOpenedPredatorUnitSub1 = (bool)parameters[(byte)ParameterCode.IsOpenedPredatorUnitSub1 ];
			if (parameters.ContainsKey((byte)ParameterCode.IsOpenedPredatorUnitSub2))
				this.IsOpenedPredatorUnitSub2 = (bool)parameters[(byte)ParameterCode.IsOpenedPredatorUnitSub2 ];
			return true;
        }
		
        /// <summary>
        /// f[^p悤ɐݒ肷         /// </summary>
        /// <returns>T[oɑM邽ߎDictionary^ɂĕԂ</returns>
        public override Dictionary<byte, object> GetPacket()
        {
            Dictionary<byte, object> ret = new Dictionary<byte, object>();

            // The map is stored by reference, so later Set calls on this object change what the
            // returned dictionary holds.
            ret[(byte)ParameterCode.EquipParameter] = this.EquipParameter;
            // Both flags are written even when false, although SetValue accepts them as missing.
            ret[(byte)ParameterCode.IsOpenedPredatorUnitSub1] = this.IsOpenedPredatorUnitSub1;
            ret[(byte)ParameterCode.IsOpenedPredatorUnitSub2] = this.IsOpenedPredatorUnitSub2;

			return ret;
        }

    }
}
