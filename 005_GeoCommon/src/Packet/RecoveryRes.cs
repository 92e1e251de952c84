/*
 * The response to a recovery request, holding a result code, the recovery type and the HP under
 * keys 0, 1 and 2. All three are marked required. GetPacket always writes them, and SetValue reads
 * each one with the dictionary indexer, so a payload missing any key throws KeyNotFoundException.
 * The type-and-HP constructor sets Success, while the ResultCode-only constructor leaves type and
 * HP at their defaults, which are still sent.
 */
namespace Geo.Common.Packet
{
    using Garnorex.Photon.Packet;
    using Geo.Common.GameParameter;
    using Geo.Common.PacketCode;
    using System;               // Version
    using System.Collections.Generic;
    using System.Diagnostics;   // Debug
    using System.Xml;           // XmlElement

    /// <summary>
    /// 復活リザルト.
    /// </summary>
    [PacketAutoSerialize]
    public class RecoveryRes : ResponsePacketBase
    {
        /// <summary>
        /// パケットのパラメータコードを示すenum.
        /// </summary>
        private enum ParameterCode : byte
        {
            /// <summary>結果.</summary>
            ResultParameter = 0,

            /// <summary>復活タイプ.</summary>
            RecoveryType,

            /// <summary>復活HP.</summary>
            RecoveryHp,
        }
        #region enum定義
        /// <summary>
        /// リザルトコード.
        /// </summary>
        public enum ResultCode : byte
        {
            /// <summary>成功.</summary>
            Success = 0,

            /// <summary>プレイヤーが見つからない.</summary>
            NoPlayer = 1,

            /// <summary>生きている.</summary>
            AlreadyAlive = 2,

            /// <summary>素材不足.</summary>
            NotEnougthMaterial = 3,

            /// <summary>不明なエラー.</summary>
            UnknownError = 4,
            // The same values under the names the client uses.
            BadRequest = NoPlayer,
            /// <summary>
            /// These aliases share numbers with NoPlayer and UnknownError, so a received 1 or 4
            /// matches both names, and a switch cannot list both names of one value as separate
            /// cases.
            /// </summary>
            UnknownTarget = UnknownError,
        }
        #endregion
        #region フィールド
        /// <summary>結果.</summary>
        private ResultCode result;
        /// <summary>復活タイプ.</summary>
        private RecoveryType recoveryType;
        /// <summary>復活HP.</summary>
        private int recoveryHp;
        #endregion
        #region プロパティ
        #region パケットデータ
        /// <summary>結果.</summary>
        [PacketParameter(Code = (byte)ParameterCode.ResultParameter, IsOptional = false)]
        public ResultCode Result
        {
            get { return this.result; }
            set { this.result = value; }
        }
        /// <summary>
        /// 選択タイプ.
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.RecoveryType, IsOptional = false)]
        public RecoveryType RecoveryType
        {
            get { return this.recoveryType; }
            set { this.recoveryType = value; }
        }
        /// <summary>
        /// 復活HP.
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.RecoveryHp, IsOptional = false)]
        public int RecoveryHp
        {
            get { return this.recoveryHp; }
            set { this.recoveryHp = value; }
        }
        #endregion
        #endregion
        #region 基本メソッド
        /// <summary>
        /// デフォルトコンストラクタ.
        /// </summary>
        public RecoveryRes()
        {
        }
        /// <summary>
        /// パラメータからコンストラクトする.
        /// </summary>
        /// <param name="_parameters">JSONパケットのパラメータ。</param>
        public RecoveryRes(Dictionary<byte, object> _parameters) : base(_parameters)
        {
        }
        /// <summary>
        /// パケット値取得.
        /// </summary>
        public override ResponseCode PacketCode
        {
            get { return ResponseCode.Recovery; }
        }
        #region Jsonの設定
        /// <summary>
        /// Jsonのパラメータをセットします.
        /// </summary>
        /// <param name="parameters">JSonのパラメータ。</param>
        /// <returns>セット情報が有効ならばtrue。()</returns>
        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            // There is no ContainsKey check, so every key must be present and boxed as its
            // expected type, or this throws.
            this.Result = (ResultCode)parameters[(byte)ParameterCode.ResultParameter];
            this.RecoveryType = (RecoveryType)parameters[(byte)ParameterCode.RecoveryType];
            this.RecoveryHp = (int)parameters[(byte)ParameterCode.RecoveryHp];
            // Returns true only after all three reads succeed. Any failure surfaces as an
            // exception, not as false.
            return true;
        }
        /// <summary>
        /// パケットに設定するパラメータをセットします.
        /// </summary>
        /// <returns>パケットに設定するパラメータ。</returns>
        public override Dictionary<byte, object> GetPacket()
        {
            Dictionary<byte, object> l_paramter = new Dictionary<byte, object>();
            // The result enum is stored boxed as ResultCode, which is the form SetValue unboxes on
            // the other side.
            l_paramter[(byte)ParameterCode.ResultParameter] = this.Result;
            l_paramter[(byte)ParameterCode.RecoveryType] = this.RecoveryType;
            l_paramter[(byte)ParameterCode.RecoveryHp] = this.RecoveryHp;
            return l_paramter;
        }
        /// <summary>
        /// 結果をセットするコンストラクタ.
        /// 素材を完備したと言う前提.
        /// </summary>
        /// <param name="_recovery_type">選択タイプ.</param>
        /// <param name="_recovery_hp">回復HP.</param>
        public RecoveryRes(RecoveryType _recovery_type, int _recovery_hp)
        {
            // This is the only constructor that sets Success. Failure results come through the
            // ResultCode constructor.
            this.Result = ResultCode.Success;
            this.RecoveryType = _recovery_type;
            this.RecoveryHp = _recovery_hp;
        }
        /// <summary>
        /// リザルトコードを指定するコンストラクタ.
        /// </summary>
        /// <param name="_result">リザルトコード。</param>
        public RecoveryRes(ResultCode _result)
        {
            // RecoveryType and RecoveryHp stay at their defaults here, with HP at 0, but GetPacket
            // still sends them, so a receiver must check Result before using those values.
            this.Result = _result;
        }
        #endregion
        #endregion
    } // class RecoveryRes.
} // namespace Geo.Common.Packet.
