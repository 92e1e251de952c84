using System.Collections.Generic;
using Geo.Common.GameParameter;
using Garnorex.Photon.Packet;

namespace Geo.Common.Packet.Utility
{
    /// <summary>
    /// Mission result packet parameter
    /// </summary>
    [PacketAutoSerialize]
    public class MissionResultParameter : Geo.Common.Packet.PacketContainerBase
    {
        /// <summary>
        /// Parameter code.
        /// </summary>
        private enum ParameterCode : byte
        {
            /// <summary>
            /// ClearTimeSec.
            /// </summary>
            ClearTimeSec = 0,

            /// <summary>
            /// EatingCount.
            /// </summary>
            EatingCount = 1,

            /// <summary>
            /// AragamiBulletsSend.
            /// </summary>
            AragamiBulletsSend = 2,

            /// <summary>
            /// AragamiBulletsReceive.
            /// </summary>
            AragamiBulletsReceive = 3,

            /// <summary>
            /// EnrichedBulletHitCount.
            /// </summary>
            EnrichedBulletHitCount = 4,

            /// <summary>
            /// LinkAidCount.
            /// </summary>
            LinkAidCount = 5,

            /// <summary>
            /// DeadCount.
            /// </summary>
            DeadCount = 6,

            /// <summary>
            /// MissionRank.
            /// </summary>
            MissionRank = 7,

            /// <summary>
            /// EnemyLastDeadPopId.
            /// </summary>
            EnemyLastDeadPopId = 8,
        }

        /// <summary>
        /// PUBLIC CONSTRUCTOR
        /// </summary>
        public MissionResultParameter()
        {
            // These defaults are filled in before any play is recorded, for example a clear time
            // of 3600 seconds, which is one hour.
            ClearTimeSec = 3600.0f;
            // A negative count, and LinkAidCount of 999, let a default instance be told apart from
            // real results, because real counts start at zero.
            EatingCount = -1;
            AragamiBulletsSend = 0;
            AragamiBulletsReceive = 0;
            EnrichedBulletHitCount = 0;
            LinkAidCount = 999;
            // Like EatingCount, the negative default means a real death count was never written.
            DeadCount = -10;
            MissionResultRank = MissionRank.None;
            EnemyLastDeadPopId = 0;
        }

        /// <summary>
        /// PUBLIC CONSTRUCTOR
        /// </summary>
        /// <param name="_parameters">Packet content to be parsed.</param>
        public MissionResultParameter(Dictionary<byte, object> _parameters)
            : base(_parameters)
        {
        }

        /// <summary>
        /// Set value?
        /// </summary>
        /// <param name="parameters">Set the packet content</param>
        /// <returns>Return false if the set value is not correct type, otherwise true</returns>
        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            // Every field is required. One missing key throws KeyNotFoundException and leaves
            // earlier fields already overwritten.
            ClearTimeSec = (float)parameters[(byte)ParameterCode.ClearTimeSec];
            EatingCount = (int)parameters[(byte)ParameterCode.EatingCount];
            AragamiBulletsSend = (int)parameters[(byte)ParameterCode.AragamiBulletsSend];
            AragamiBulletsReceive = (int)parameters[(byte)ParameterCode.AragamiBulletsReceive];
            EnrichedBulletHitCount = (int)parameters[(byte)ParameterCode.EnrichedBulletHitCount];
            LinkAidCount = (int)parameters[(byte)ParameterCode.LinkAidCount];
            DeadCount = (int)parameters[(byte)ParameterCode.DeadCount];
            // MissionRank is unboxed straight from the stored object, so the value has to be boxed
            // as that enum or its underlying type.
            MissionResultRank = (MissionRank)parameters[(byte)ParameterCode.MissionRank];
            // Values are unboxed, not converted, so for example a boxed long here throws
            // InvalidCastException instead of fitting into int.
            EnemyLastDeadPopId = (int)parameters[(byte)ParameterCode.EnemyLastDeadPopId];

            return true;
        }

        /// <summary>
        /// Populates parameter dictionary with its serialized content
        /// </summary>
        /// <returns> Returns parameter dictionary. </returns>
        public override Dictionary<byte, object> GetPacket()
        {
            Dictionary<byte, object> ret = new Dictionary<byte, object>();

            // Each key written here has to match the key SetValue reads, because the two methods
            // together define the wire layout.
            ret[(byte)ParameterCode.ClearTimeSec] = ClearTimeSec;
            ret[(byte)ParameterCode.EatingCount] = EatingCount;
            ret[(byte)ParameterCode.AragamiBulletsSend] = AragamiBulletsSend;
            ret[(byte)ParameterCode.AragamiBulletsReceive] = AragamiBulletsReceive;
            ret[(byte)ParameterCode.EnrichedBulletHitCount] = EnrichedBulletHitCount;
            ret[(byte)ParameterCode.LinkAidCount] = LinkAidCount;
            ret[(byte)ParameterCode.DeadCount] = DeadCount;
            // The enum is stored as is, so the serializer on each side must be able to carry this
            // enum type.
            ret[(byte)ParameterCode.MissionRank] = MissionResultRank;
            ret[(byte)ParameterCode.EnemyLastDeadPopId] = EnemyLastDeadPopId;

            return ret;
        }

        /// <summary>
        /// General.
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.ClearTimeSec, IsOptional = false)]
        public float ClearTimeSec { get; set; }

        /// <summary>
        /// Eating.
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.EatingCount, IsOptional = false)]
        public int EatingCount { get; set; }
        
        /// <summary>
        /// Meralbullet sent.
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.AragamiBulletsSend, IsOptional = false)]
        public int AragamiBulletsSend { get; set; }

        /// <summary>
        /// Meralbullet received.
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.AragamiBulletsReceive, IsOptional = false)]
        public int AragamiBulletsReceive { get; set; }
        
        /// <summary>
        /// Strengthened ULV bullet hit.
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.EnrichedBulletHitCount, IsOptional = false)]
        public int EnrichedBulletHitCount { get; set; }
        
        /// <summary>
        /// Link assist.
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.LinkAidCount, IsOptional = false)]
        public int LinkAidCount { get; set; }

        /// <summary>
        /// Dead count.
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.DeadCount, IsOptional = false)]
        public int DeadCount { get; set; }

        /// <summary>
        /// Mission rank.
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.MissionRank, IsOptional = false)]
        public MissionRank MissionResultRank { get; set; }

        /// <summary>
        /// Gets or sets enemy last dead popId.
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.EnemyLastDeadPopId, IsOptional = false)]
        public int EnemyLastDeadPopId { get; set; }
    }
}
