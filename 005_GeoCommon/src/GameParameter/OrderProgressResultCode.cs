namespace Geo.Common.GameParameter
{
    /// <summary>
    /// オーダー進行状態種別
    /// </summary>
    public enum OrderProgressResultCode : byte
    {
        /// <summary>
        /// NotReady, Ready and Start are progress states; Complete and Fail are results.
        /// </summary>
        None = 0,

        NotReady = 1,       // 待機中
        Ready = 2,          // 開始準備中
        Start = 3,          // 実行中

        Complete = 4,       // オーダー結果：成功
        Fail = 5,           // オーダー結果：失敗

        /// <summary>
        /// Message means the payload carries an OrderProgressMessageCode.
        /// </summary>
        Message = 6,        // オーダーメッセージ
    }
}
