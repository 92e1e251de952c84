/*
 * Describes the result of equipping an abyss factor: a RequestResult plus the arms form, factor id
 * and level it applies to. These are stored under parameter keys 0 to 3, taken from the private
 * ParameterCode enum. GetPacket writes the four properties into a dictionary, and SetValue reads
 * them back by the same keys, so the two methods must be changed together when a field is added.
 * Unlike the other response classes here, it derives from PacketBase and identifies itself through
 * the fixed Code value 119.
 */
using System.Collections.Generic;

using Geo.Common;
using Geo.Common.GameParameter;

using Garnorex.Photon.Packet;

namespace Geo.Common.Packet
{
    /// <summary>
    /// 深淵因子装着結果受信データクラス。
    /// </summary>
    [PacketAutoSerialize]
    public class EquipAbyssFactorRes : PacketBase
    {
        /// <summary>
        /// Code定義
        /// </summary>
        private enum ParameterCode : int
        {
            /// <summary>
            /// 深淵因子装着結果
            /// This enum value is treated as Code.
            /// </summary>
            EquipAbyssFactorResultCode = 0,
            /// <summary>
            /// ArmsForm
            /// </summary>
            ArmsForm = 1,
            /// <summary>
            /// AbyssFactorID
            /// </summary>
            AbyssFactorId = 2,
            /// <summary>
            /// Level
            /// </summary>
            Level = 3,
        };

        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            Result = (RequestResult)parameters[(byte)ParameterCode.EquipAbyssFactorResultCode];
            // Unboxing needs the stored object to be exactly a byte, so a boxed int under this key
            // throws InvalidCastException. GetPacket avoids this by storing the byte-typed
            // properties, so its output reads back cleanly.
            ArmsForm = (byte)parameters[(byte)ParameterCode.ArmsForm];
            AbyssFactorId = (int)parameters[(byte)ParameterCode.AbyssFactorId];
            Level = (byte)parameters[(byte)ParameterCode.Level];
            return true;
        }

        public override Dictionary<byte, object> GetPacket()
        {
            Dictionary<byte, object> parameters = new Dictionary<byte, object>();
            parameters[(byte)ParameterCode.EquipAbyssFactorResultCode] = Result;
            parameters[(byte)ParameterCode.ArmsForm] = ArmsForm;
            parameters[(byte)ParameterCode.AbyssFactorId] = AbyssFactorId;
            parameters[(byte)ParameterCode.Level] = Level;
            return parameters;
        }

        public override byte Code { get { return 119; } }

        [PacketParameter(Code = (byte)ParameterCode.EquipAbyssFactorResultCode, IsOptional = false)]
        public RequestResult Result { get; set; }
        [PacketParameter(Code = (byte)ParameterCode.ArmsForm)]
        public byte ArmsForm { get; set; }
        [PacketParameter(Code = (byte)ParameterCode.AbyssFactorId)]
        public int AbyssFactorId { get; set; }
        [PacketParameter(Code = (byte)ParameterCode.Level)]
        public byte Level { get; set; }

        /// <summary>
        /// デフォルトコンストラクタを定義しておかねば、
        /// JSONからの自動変換ライブラリにかけられん。
        /// </summary>
        public EquipAbyssFactorRes() { }
        /// <summary>
        /// Takes the wider ArmsFormCategory and int level and narrows both to byte. In an unchecked
        /// context, a level of 300 becomes 44 (300 - 256).
        /// </summary>
        public EquipAbyssFactorRes(RequestResult result, ArmsFormCategory _armsForm, int _abyssFactorId, int _level)
        {
            Result = result;
            ArmsForm = (byte)_armsForm;
            AbyssFactorId = _abyssFactorId;
            Level = (byte)_level;
        }
        /// <summary>
        /// 受信パケットからデータクラスを取得するためのコンストラクタ。
        /// </summary>
        /// <param name="_parameters">受信パケットに書かれているパラメータ</param>
        public EquipAbyssFactorRes(Dictionary<byte, object> _parameters)
            : base(_parameters)
        {
        }

    }
}
