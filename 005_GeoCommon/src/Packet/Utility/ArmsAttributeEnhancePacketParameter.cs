/*
 * Packs eight armament attribute values into a byte-keyed dictionary as 16-bit integers, using
 * codes 0 to 7, and reads them back. The constructor that takes IArmsAttributeData narrows each
 * attribute with Convert.ToInt16. GetPacket writes all eight codes on every call, while SetValue
 * copies only the codes it finds, so an absent code leaves that property at its current value, 0
 * on a fresh instance. ItemPacketParameter embeds this class by nesting its GetPacket dictionary
 * under its own attribute-enhance code and rebuilding it from that dictionary with the dictionary
 * constructor.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;

namespace Geo.Common.Packet.Utility
{
    /// <summary>
    /// Packetアーマメント属性強化クラス
    /// </summary>
    [PacketAutoSerialize]
    public class ArmsAttributeEnhancePacketParameter
        : PacketContainerBase
    {
        /// <summary>
        /// パケット用パラメータ定義
        /// </summary>
        private enum ParameterCode
            : byte
        {
            /// <summary>
            /// 打撃属性値
            /// </summary>
            Sunder,
            /// <summary>
            /// 殴打属性値
            /// </summary>
            Crush,
            /// <summary>
            /// 貫通属性値
            /// </summary>
            Pierce,
            /// <summary>
            /// 物理防御属性値
            /// </summary>
            PhysicalDefense,
            /// <summary>
            /// 火属性値
            /// </summary>
            Fire,
            /// <summary>
            /// 氷属性値
            /// </summary>
            Ice,
            /// <summary>
            /// 雷属性値
            /// </summary>
            Thunder,
            /// <summary>
            /// 神属性値
            /// </summary>
            God,
        }

        #region Property
        /// <summary>
        /// 打撃属性値
        /// </summary>
        [Garnorex.Photon.Packet.PacketParameter(Code = (byte)ParameterCode.Sunder, IsOptional = true)]
        public short Sunder { get; set; }

        /// <summary>
        /// 殴打属性値
        /// </summary>
        [Garnorex.Photon.Packet.PacketParameter(Code = (byte)ParameterCode.Crush, IsOptional = true)]
        public short Crush { get; set; }

        /// <summary>
        /// 貫通属性値
        /// </summary>
        [Garnorex.Photon.Packet.PacketParameter(Code = (byte)ParameterCode.Pierce, IsOptional = true)]
        public short Pierce { get; set; }

        /// <summary>
        /// 物理防御属性値
        /// </summary>
        [Garnorex.Photon.Packet.PacketParameter(Code = (byte)ParameterCode.PhysicalDefense, IsOptional = true)]
        public short PhysicalDefense { get; set; }

        /// <summary>
        /// 火属性値
        /// </summary>
        [Garnorex.Photon.Packet.PacketParameter(Code = (byte)ParameterCode.Fire, IsOptional = true)]
        public short Fire { get; set; }

        /// <summary>
        /// 氷属性値
        /// </summary>
        [Garnorex.Photon.Packet.PacketParameter(Code = (byte)ParameterCode.Ice, IsOptional = true)]
        public short Ice { get; set; }

        /// <summary>
        /// 雷属性値
        /// </summary>
        [Garnorex.Photon.Packet.PacketParameter(Code = (byte)ParameterCode.Thunder, IsOptional = true)]
        public short Thunder { get; set; }

        /// <summary>
        /// 神属性値
        /// </summary>
        [Garnorex.Photon.Packet.PacketParameter(Code = (byte)ParameterCode.God, IsOptional = true)]
        public short God { get; set; }

        #endregion

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public ArmsAttributeEnhancePacketParameter()
            : base()
        {
        }

        /// <summary>
        /// 属性強化クラスからPacket用パラメータを作成する
        /// </summary>
        /// <param name="_attribute_data">属性強化クラス</param>
        public ArmsAttributeEnhancePacketParameter(IArmsAttributeData _attribute_data)
        {
            // Convert.ToInt16 throws OverflowException when a value falls outside -32768 to 32767
            // instead of truncating it, and a null _attribute_data throws NullReferenceException
            // here before any property is set.
            Sunder = Convert.ToInt16(_attribute_data.Sunder);
            Crush = Convert.ToInt16(_attribute_data.Crush);
            Pierce = Convert.ToInt16(_attribute_data.Pierce);
            PhysicalDefense = Convert.ToInt16(_attribute_data.PhysicalDefense);
            Fire = Convert.ToInt16(_attribute_data.Fire);
            Ice = Convert.ToInt16(_attribute_data.Ice);
            Thunder = Convert.ToInt16(_attribute_data.Thunder);
            God = Convert.ToInt16(_attribute_data.God);
        }

        /// <summary>
        /// 内容リゾルバ用コンストラクタ
        /// </summary>
        /// <param name="_parameters">Photon ContentResolver から渡された Paramater</param>
        public ArmsAttributeEnhancePacketParameter(Dictionary<byte, object> _parameters)
            : base(_parameters)
        {
        }

        /// <summary>
        /// パケットパラメータの設定値取得
        /// </summary>
        /// <param name="parameters">抽出後のパラメータ</param>
        /// <returns>設定完了後のパラメータ</returns>
        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            // Every code is optional on read, but a code that is present must hold a boxed short;
            // a boxed int under the same code would throw InvalidCastException on unboxing.
            if (parameters.ContainsKey((byte)ParameterCode.Sunder))
            {
                Sunder = (short)parameters[(byte)ParameterCode.Sunder];
            }
            if (parameters.ContainsKey((byte)ParameterCode.Crush))
            {
                Crush = (short)parameters[(byte)ParameterCode.Crush];
            }
            if (parameters.ContainsKey((byte)ParameterCode.Pierce))
            {
                Pierce = (short)parameters[(byte)ParameterCode.Pierce];
            }
            if (parameters.ContainsKey((byte)ParameterCode.PhysicalDefense))
            {
                PhysicalDefense = (short)parameters[(byte)ParameterCode.PhysicalDefense];
            }
            if (parameters.ContainsKey((byte)ParameterCode.Fire))
            {
                Fire = (short)parameters[(byte)ParameterCode.Fire];
            }
            if (parameters.ContainsKey((byte)ParameterCode.Ice))
            {
                Ice = (short)parameters[(byte)ParameterCode.Ice];
            }
            if (parameters.ContainsKey((byte)ParameterCode.Thunder))
            {
                Thunder = (short)parameters[(byte)ParameterCode.Thunder];
            }
            if (parameters.ContainsKey((byte)ParameterCode.God))
            {
                God = (short)parameters[(byte)ParameterCode.God];
            }

            // Always returns true; a type mismatch fails by exception rather than through the
            // return value.
            return true;
        }

        /// <summary>
        /// パケットパラメータの取得
        /// </summary>
        /// <returns>設定後のパケットパラメータ</returns>
        public override Dictionary<byte, object> GetPacket()
        {
            // All eight attributes are written on every call, zeros included, so SetValue on the
            // receiving side finds every code and assigns every property.
            Dictionary<byte, object> _parameters = new Dictionary<byte, object>();
            _parameters[(byte)ParameterCode.Sunder] = Sunder;
            _parameters[(byte)ParameterCode.Crush] = Crush;
            _parameters[(byte)ParameterCode.Pierce] = Pierce;
            _parameters[(byte)ParameterCode.PhysicalDefense] = PhysicalDefense;
            _parameters[(byte)ParameterCode.Fire] = Fire;
            _parameters[(byte)ParameterCode.Ice] = Ice;
            _parameters[(byte)ParameterCode.Thunder] = Thunder;
            _parameters[(byte)ParameterCode.God] = God;

            return _parameters;
        }
    }
}
