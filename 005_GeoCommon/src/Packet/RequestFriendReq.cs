/*
 * A community request to send a friend request to one player, whose id travels as an int under key
 * 0. GetPacket writes it, and SetValue reads it back with no presence check, so the key is
 * required and must hold a boxed int. The default constructor leaves PlayerId at 0, and the
 * dictionary constructor defers to CommunityPacketBase.
 */
namespace Geo.Common.Packet
{
    using Garnorex.Photon.Packet;
    using Geo.Common.GameParameter;
    using System.Collections.Generic;
    using System.ComponentModel;

    /// <summary>
    /// 友人申請リクエストパケット.
    /// </summary>
    [PacketAutoSerialize]
    public class RequestFriendReq : CommunityPacketBase
    {
        /// <summary>
        /// ペイロードのキー.
        /// </summary>
        private enum ParameterCode
        {
            /// <summary> プレイヤーID .</summary>
            PlayerId = 0,
        }

        // プロパティ
        /// <summary>
        /// プレイヤーID.
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.PlayerId, IsOptional = false)]
        public int PlayerId { get; set; }

        /// <summary>
        /// プロパティ値をセットする.
        /// </summary>
        /// <param name="parameters">セットするパラメータ.</param>
        /// <returns>作業完了には、trueを返す.</returns>
        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            // A missing key throws KeyNotFoundException. A value boxed as any type other than int,
            // such as long or short, fails to unbox and throws InvalidCastException.
            this.PlayerId = (int)parameters[(byte)ParameterCode.PlayerId];
            // Returns true whenever the read above does not throw.
            return true;
        }

        /// <summary>
        /// パケットを取得する.
        /// </summary>
        /// <returns>作ったパケットのキーBYTE、値OBJECT、ペア.</returns>
        public override Dictionary<byte, object> GetPacket()
        {
            Dictionary<byte, object> para = new Dictionary<byte, object>();
            // The id is always sent, so a default-constructed packet sends 0.
            para.Add((byte)ParameterCode.PlayerId, this.PlayerId);
            return para;
        }

        /// <summary>
        /// 基本コマンド取得.
        /// </summary>
        /// <returns>コマンド、値OBJECT。</returns>
        public override CommunityCommandType Command { get { return CommunityCommandType.RequestFriend; } }

        /// <summary>
        /// 空白のパラメータで初期化する。
        /// </summary>
        [Browsable(false)]
        [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        public RequestFriendReq()
        {
        }

        /// <summary>
        /// 指定の友人のプレイヤーIDでパケットを初期化する。
        /// </summary>
        /// <param name="_playerId">申請するプレイヤーID.</param>
        public RequestFriendReq(int _playerId)
        {
            // Any int is stored without a range check, including 0 and negative values.
            this.PlayerId = _playerId;
        }

        /// <summary>
        /// ペイロードが正常かどうかを判定して、問題なければ初期化する。
        /// </summary>
        /// <param name="_parameters">パラメータ.</param>
        public RequestFriendReq(Dictionary<byte, object> _parameters)
            : base(_parameters)
        {
        }
    }
}
