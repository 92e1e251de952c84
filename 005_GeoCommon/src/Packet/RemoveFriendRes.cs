namespace Geo.Common.Packet
{
    using Garnorex.Photon.Packet;
    using Geo.Common.GameParameter;
    using System.Collections.Generic;

    /// <summary>
    /// 友人解除レスポンスパケット.
    /// </summary>
    [PacketAutoSerialize]
    public class RemoveFriendRes : CommunityPacketBase
    {
        /// <summary>
        /// 友人解除レスポンスコード.
        /// </summary>
        public enum ResultCode
        {
			/// <summary>
			/// 成功.
			/// </summary>
			Success = 0,

			/// <summary>
			/// 友達がいない.
			/// </summary>
            NoSuchFriend = 1,

			/// <summary>
			/// 不明なエラー.
			/// </summary>
            UnknownError = 2,
        }

        /// <summary>
        /// ペイロードのキー.
        /// </summary>
        private enum ParameterCode
        {
            /// <summary> 成功結果 .</summary>
            Result = 0,
        }

        // プロパティ

        /// <summary>
        /// 友人解除レスポンスコード.
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.Result, IsOptional = false)]
        public ResultCode Result { get; set; }

        /// <summary>
        /// プロパティ値をセットする.
        /// </summary>
        /// <param name="parameters">セットするパラメータ.</param>
        /// <returns>作業完了には、trueを返す.</returns>
        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            // The key is required and the value is cast straight to the enum, so a number outside
            // the defined codes is stored without being checked.
            this.Result = (ResultCode)parameters[(byte)ParameterCode.Result];
            return true;
        }

        /// <summary>
        /// パケットを取得する.
        /// </summary>
        /// <returns>作ったパケットのキーBYTE、値OBJECT、ペア.</returns>
        public override Dictionary<byte, object> GetPacket()
        {
            Dictionary<byte, object> para = new Dictionary<byte, object>();

            // The enum is boxed as itself, not as an int. The receiving side's cast in SetValue
            // relies on getting that same boxed type.
            para.Add((byte)ParameterCode.Result, this.Result);

            return para;
        }

        /// <summary>
        /// 基本コマンド取得.
        /// </summary>
        /// <returns>コマンド、値OBJECT。</returns>
        public override CommunityCommandType Command { get { return CommunityCommandType.RemoveFriend; } }

        /// <summary>
        /// 成功のパラメータで初期化する。
        /// </summary>
        public RemoveFriendRes()
        {
        }

        /// <summary>
        /// 結果コードで初期化する。
        /// </summary>
        /// <param name="_result">処理の結果コード.</param>
        public RemoveFriendRes(RemoveFriendRes.ResultCode _result)
        {
            // The parameterless constructor leaves Result at 0, which is Success. Only this
            // constructor sets a failure code.
            this.Result = _result;
        }

        /// <summary>
        /// ペイロードが正常かどうかを判定して、問題なければ初期化する。
        /// </summary>
        /// <param name="_parameters">パラメータ.</param>
        public RemoveFriendRes(Dictionary<byte, object> _parameters)
            : base(_parameters)
        {
        }
    }
}
