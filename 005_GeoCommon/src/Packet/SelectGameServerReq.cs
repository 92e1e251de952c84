/*
 * Carries a master-server request to select a game server, holding one integer server id under
 * byte key 0. SetValue reads that id from a byte-keyed dictionary only when the key is present and
 * otherwise keeps the current value. GetPacket always writes the id back under the same key, so a
 * round trip through both methods preserves it.
 */
using System.Collections.Generic;

using Garnorex.Photon.Packet;
using Geo.Common.PacketCode;
using Geo.Common.ReferenceData;

namespace Geo.Common.Packet {
    [PacketAutoSerialize]
    public class SelectGameServerReq : PacketContainerBase, IMasterServerPacket {

        private enum ParameterCode : byte {
			ServerId = 0, 
		}

		#region IPacket Member
		/**
		 * パラメータの設定.
		 * 
		 * @param px_parameters パラメータ Dictionary.
		 */
		public override bool SetValue(Dictionary<byte, object> parameters) {
			if (parameters.ContainsKey((byte)ParameterCode.ServerId)) {
				// The cast unboxes, so the stored object must be a boxed int; a boxed long or
				// short throws InvalidCastException here.
				ServerId = (int)parameters[(byte)ParameterCode.ServerId];
			}
			// Returns true whether or not the key was found, so a missing id is never reported as
			// a failure.
			return true;
		}

		/**
		 * PacketContainerパラメータの取得.
		 * 
		 * @return PacketContainerパラメータ.
		 */
		public override Dictionary<byte, object> GetPacket() {
			var ho_result = new Dictionary<byte, object>();
			ho_result[(byte)ParameterCode.ServerId] = ServerId;
			return ho_result;
		}
		#endregion

        /**
         * MasterServerCommandタイプ.
         * 
         * @return MasterServerCommand型のDynamic型定数.
         */
        public MasterServerCommandType Command { get { return MasterServerCommandType.SelectGameServer; } }

        // Propertyの説明.
        [PacketParameter(Code = (byte)ParameterCode.ServerId, IsOptional = true)]
        public int ServerId { get; set; }
        
        /**
         * コンストラクタ.
         */
        public SelectGameServerReq() {            

        }
        /**
         * コンストラクタ.
         * 
         * @param px_parameters パラメータ Dictionary.
         */
        public SelectGameServerReq(Dictionary<byte, object> parameters) : base(parameters) {

        }
    }
}
