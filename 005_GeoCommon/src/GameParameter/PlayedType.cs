using System;

namespace Geo.Common.GameParameter
{
    /// <summary>
    /// プレイ履歴種別
    /// </summary>
    public enum PlayedType : Int32
    {
        /// <summary>
        /// オーダー
        /// </summary>
        Order = 0,
        /// <summary>
        /// フレリンクエイド
        /// </summary>
        LinkAid = 1,
        /// <summary>
        /// パーティーリスト
        /// </summary>
        Party = 2,
        /// <summary>
        /// 耳打ち
        /// </summary>
        Tell = 3,
        /// <summary>
        /// メール
        /// </summary>
        Mail = 4,
    }
}
