/*
 * Builds a log request that pairs a log type with a tutorial checkpoint, each stored under its own
 * byte key. SetValue copies whichever keys are present. GetPacket always writes both keys, so a
 * request made with only a log type still sends the default checkpoint value.
 * CreateTutorialCheckPoint builds the TutorialCheckPoint log type together with the checkpoint it
 * is given.
 */
using System.Collections.Generic;

using Garnorex.Photon.Packet;
using Geo.Common.PacketCode;
using Geo.Common.GameParameter;

namespace Geo.Common.Packet {
    [PacketAutoSerialize]
    public class SendLogReq : RequestPacketBase {
		public enum LogType : short {
			KpiCharacterCreateStart = 0,
			TutorialCheckPoint = 1,
		}
        /// <summary>
        /// The enum is int-backed but every use casts it to byte, so each code must stay within
        /// 0–255 to map to a distinct key.
        /// </summary>
        private enum ParameterCode : int {
			LogType = 0,
			TutorialCheckPoint = 1,
		}
		#region IPacket Member
		/**
		 * パラメータの設定.
		 * 
		 * @param px_parameters パラメータ Dictionary.
		 */
		public override bool SetValue(Dictionary<byte, object> parameters) {
			if (parameters.ContainsKey((byte)ParameterCode.LogType)) {
				// Unboxing to LogType works only if the boxed value is a LogType or a short, which
				// matches its underlying type; a boxed int throws.
				this.LogCode = (LogType)parameters[(byte)ParameterCode.LogType];
			}
			if (parameters.ContainsKey((byte)ParameterCode.TutorialCheckPoint)) {
				this.CheckPoint = (TutorialCheckPoint)parameters[(byte)ParameterCode.TutorialCheckPoint];
			}
			return true;
		}

		/**
		 * PacketContainerパラメータの取得.
		 * 
		 * @return PacketContainerパラメータ.
		 */
		public override Dictionary<byte, object> GetPacket() {
			var ho_result = new Dictionary<byte, object>();
			ho_result[(byte)ParameterCode.LogType] = this.LogCode;
			// CheckPoint is written even when never assigned, so it is sent as
			// default(TutorialCheckPoint).
			ho_result[(byte)ParameterCode.TutorialCheckPoint] = this.CheckPoint;
			return ho_result;
		}
		#endregion

		/**
		 * PacketCodeタイプ.
		 * 
		 * @return PacketCode型のDynamic型定数.
		 */
		public override RequestCode PacketCode { get { return RequestCode.SendLog; } }

        // Propertyの説明.
        [PacketParameter(Code = (byte)ParameterCode.LogType, IsOptional = true)]
        public LogType LogCode { get; set; }
        [PacketParameter(Code = (byte)ParameterCode.TutorialCheckPoint, IsOptional = true)]
        public Geo.Common.GameParameter.TutorialCheckPoint CheckPoint { get; set; }
        
        /**
         * コンストラクタ.
         */
        public SendLogReq() {            

        }
        /**
         * コンストラクタ.
         * 
         * @param px_parameters パラメータ Dictionary.
         */
        public SendLogReq(Dictionary<byte, object> _parameters) : base(_parameters) {

        }

		/// <summary>
		/// Sets only the log type; CheckPoint stays at its default.
		/// </summary>
		public SendLogReq( LogType _log_code ) {
			this.LogCode = _log_code;
		}

		/// <summary>
		/// For example, passing checkpoint c gives LogCode = TutorialCheckPoint and CheckPoint = c,
		/// which is the pair GetPacket writes under keys 0 and 1.
		/// </summary>
		public static SendLogReq CreateTutorialCheckPoint( TutorialCheckPoint _check_point ) {
			return new SendLogReq( LogType.TutorialCheckPoint ) {
				CheckPoint = _check_point
			};
		}
    }
}
