/*
 * Builds a request to gather at one gather point, sent under request code GatherItem. Its only
 * field, gatherPointID, is written and read under key 0, which matches the PacketParameter
 * attribute on the property, so GetPacket and SetValue round-trip it.
 */
using Geo.Common.GameParameter;
using Garnorex.Photon.Packet;
using System.Collections.Generic;

namespace Geo.Common.Packet
{
	[PacketAutoSerialize]
    public class GatherItemReq : RequestPacketBase
    {
        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            // The value must be a boxed int. A missing key throws KeyNotFoundException, and a
            // boxed long or short throws InvalidCastException.
            gatherPointID = (int)parameters[(byte)0];

            return true;
        }

        public override Dictionary<byte, object> GetPacket()
        {
            Dictionary<byte, object> _parameters = new Dictionary<byte, object>();
            _parameters[(byte)0] = gatherPointID;

            return _parameters;
        }

        /// <summary>
        /// コンストラクタ
        /// デシリアライズ時にも使用するため、非表示状態とする（急ぎの対応）
        /// </summary>
        [System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never )]
        [System.ComponentModel.Browsable( false )]
        public GatherItemReq() { }

        public GatherItemReq(Dictionary<byte, object> _parameters)
            : base(_parameters)
        {
        }

        #region RequestPacketBase

        public override Geo.Common.PacketCode.RequestCode PacketCode { get { return Geo.Common.PacketCode.RequestCode.GatherItem; } }

        #endregion // RequestPacketBase

        #region プロパティ

        /// <summary>
        /// Code 0 must stay equal to the literal key used in SetValue and GetPacket, or the two
        /// paths would disagree.
        /// </summary>
        [PacketParameter(Code = (byte)0, IsOptional = false)]
        public int gatherPointID { get; set; }

        #endregion //プロパティ
    }	
}
