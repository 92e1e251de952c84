/*
 * A community request to remove friends, carrying an array of player ids under key 0. A
 * constructor can take one id, which it wraps in a one-element array, an array, or nothing, in
 * which case it uses the shared EmptyPlayerIds array. The dictionary constructor defers to
 * CommunityPacketBase. GetPacket sends the array reference as it stands, and SetValue reads it
 * back by a direct cast, so the key is required.
 */
namespace Geo.Common.Packet
{
    using Garnorex.Photon.Packet;
    using Geo.Common.GameParameter;
    using System.Collections.Generic;
    using System.ComponentModel;

    /// <summary>
    /// 友人解除リクエストパケット.
    /// </summary>
    [PacketAutoSerialize]
    public class RemoveFriendReq : CommunityPacketBase
    {
        /// <summary>
        /// 空のプレイヤーID配列.
        /// </summary>
        public static int[] EmptyPlayerIds = new int[0];

        /// <summary>
        /// ペイロードのキー.
        /// </summary>
        private enum ParameterCode
        {
            /// <summary> プレイヤーID .</summary>
            PlayerId,
        }

        // プロパティ

        /// <summary>
        /// プレイヤーIDの配列.
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.PlayerId, IsOptional = false)]
        public int[] PlayerIds { get; set; }

        /// <summary>
        /// プロパティ値をセットする.
        /// </summary>
        /// <param name="parameters">セットするパラメータ.</param>
        /// <returns>作業完了には、trueを返す.</returns>
        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            // The key must exist, or the indexer throws KeyNotFoundException. The value must be an
            // int[] or null, because this cast is a reference conversion and a null value is
            // stored as null.
            this.PlayerIds = (int[])parameters[(byte)ParameterCode.PlayerId];
            // Returns true whenever the read above does not throw.
            return true;
        }

        /// <summary>
        /// パケットを取得する.
        /// </summary>
        /// <returns>作ったパケットのキーBYTE、値OBJECT、ペア.</returns>
        public override Dictionary<byte, object> GetPacket()
        {
            // A fresh dictionary is built on each call, so Add below cannot hit an existing key.
            Dictionary<byte, object> para = new Dictionary<byte, object>();

            // The dictionary holds the same array reference as PlayerIds, not a copy of its
            // elements.
            para.Add((byte)ParameterCode.PlayerId, this.PlayerIds);

            return para;
        }

        /// <summary>
        /// 基本コマンド取得.
        /// </summary>
        /// <returns>コマンド、値OBJECT。</returns>
        public override CommunityCommandType Command { get { return CommunityCommandType.RemoveFriend; } }

        /// <summary>
        /// 空白のパラメータで初期化する。
        /// </summary>
        [Browsable(false)]
        [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        public RemoveFriendReq()
            : this(EmptyPlayerIds)
        {
        }

        /// <summary>
        /// 指定の解除した人のプレイヤーIDでパケットを初期化する。
        /// </summary>
        /// <param name="_playerId">解除した人のプレイヤーID.</param>
        public RemoveFriendReq(int _playerId)
            : this(new int[] { _playerId } )
        {
        }

        /// <summary>
        /// 指定の解除した人のプレイヤーIDでパケットを初期化する。
        /// </summary>
        /// <param name="_playerIds">解除した人のプレイヤーID.</param>
        public RemoveFriendReq(int[] _playerIds)
        {
            // The array is kept by reference. The default constructor comes through here, so every
            // default-constructed instance shares EmptyPlayerIds, and a null argument is stored as
            // null.
            this.PlayerIds = _playerIds;
        }

        /// <summary>
        /// ペイロードが正常かどうかを判定して、問題なければ初期化する。
        /// </summary>
        /// <param name="_parameters">パラメータ.</param>
        public RemoveFriendReq(Dictionary<byte, object> _parameters)
            : base(_parameters)
        {
        }
    }
}
