/*
 * Builds a request that either learns an abyss factor or resets it, sent under request code
 * LearnAbyssFactor. The mode is serialized as the raw byte property learningType, and the
 * LearningType property wraps it as an enum for callers. SetValue and GetPacket use keys 0 and 1
 * from the private ParameterCode enum.
 */
using System.Collections.Generic;
using Garnorex.Photon.Packet;

namespace Geo.Common.Packet
{
    /// <summary>
    /// 奈落因子 学習(リセットも含む)
    /// </summary>
    [PacketAutoSerialize]
    public class LearnAbyssFactorReq : RequestPacketBase
    {
        /// <summary>
        /// Learning is 0 and Reset is 1. These are the byte values sent on the wire in
        /// learningType.
        /// </summary>
        public enum AbyssFactorLearningType : byte
        {
            Learning = 0,
            Reset = 1,  //リセット用
        }

        /// <summary>
        /// This enum is int-backed, so each use casts it to byte to form the dictionary key.
        /// </summary>
        private enum ParameterCode
        {
            LearningType            = 0x00,
            AbyssFactorId           = 0x01,
        }

        public override bool SetValue ( Dictionary<byte, object> parameters )
        {
            // The value must be a boxed byte. A boxed AbyssFactorLearningType would fail this
            // unbox, because only the raw byte is ever stored.
            learningType        = ( byte ) parameters[ ( byte ) ParameterCode.LearningType ];
            FactorId            = ( int ) parameters[ ( byte ) ParameterCode.AbyssFactorId ];

            return true;
        }

        public override Dictionary<byte, object> GetPacket ()
        {
            var packet = new Dictionary<byte, object>();

            // The raw byte is stored, not the enum, so that SetValue's (byte) unbox succeeds.
            packet[ ( byte ) ParameterCode.LearningType]        = learningType;
            packet[ ( byte ) ParameterCode.AbyssFactorId]       = FactorId;

            return packet;
        }

        public override Geo.Common.PacketCode.RequestCode PacketCode
        {
            get { return Geo.Common.PacketCode.RequestCode.LearnAbyssFactor; }
        }

        /// <summary>
        /// 学習=0、リセット=1
        ///  上記enumで利便性向上
        /// </summary>
        public AbyssFactorLearningType LearningType
        {
            // The cast does not validate. A received byte of 5 gives an enum value with no named
            // member.
            get { return (AbyssFactorLearningType)learningType; }
            set { learningType = (byte)value; }
        }

        /// <summary>
        /// 学習処理には必須
        /// </summary>
        [PacketParameter( Code = (byte)ParameterCode.LearningType , IsOptional = false )]
        public byte learningType { get; set; }

        /// <summary>
        /// 奈落因子ID
        /// </summary>
        [PacketParameter( Code = (byte)ParameterCode.AbyssFactorId , IsOptional = false )]
        public int FactorId { get; set; }


        /// <summary>
        /// パケット初期化
        /// </summary>
        public LearnAbyssFactorReq()
        {}

        public LearnAbyssFactorReq (
            AbyssFactorLearningType   _learningType,
            int _factorId )
        {
            // Setting this through the LearningType setter writes the underlying learningType byte
            // that gets serialized.
            LearningType = _learningType;
            FactorId = _factorId;
        }

        public LearnAbyssFactorReq ( Dictionary<byte, object> _parameters ) : base( _parameters ) { }
    }
}
