using System;

namespace Geo.Common.GameParameter {
    /// <summary>
    /// Shared limits for the friend list, black list, friendliness and play history.
    /// </summary>
    public static class CommunityParameter {
        /// <summary>
        /// フレンドリスト最大数
        /// </summary>
        public const Int32 FriendListMax = 50;

        /// <summary>
        /// ブラックリスト最大数
        /// </summary>
        public const Int32 BlackListMax = 100;

        /// <summary>
        /// フレンド度 最大値（= 仲良し上限）
        /// </summary>
        public const Int32 FriendlyMax = 999999999;

        /// <summary>
        /// フレンド度 最大レベル（= 仲良し最高度 ）
        /// </summary>
        public const Int32 FriendlyLevelMax = 50;

        /// <summary>
        /// フレンド度 最小レベル
        /// </summary>
        public const Int32 FriendlyLevelMin = 1;

        /// <summary>
        /// フレンド申請メールタイトル
        /// </summary>
        public const String FriendRequestMailSubject = "フレンド申請が届きました";

        /// <summary>
        /// フレンド申請メール本文
        /// </summary>
        public const String FriendRequestMailContent = "{0}\nから、フレンド申請が届きました。\n{0}\nを、フレンド登録しますか？";

        /// <summary>
        /// 無効なプレイヤーID
        /// </summary>
        public const Int32 InvalidFriendId = 0;

        /// <summary>
        /// プレイ履歴リスト最大数
        /// </summary>
        public const Int32 PlayedHistoryMax = 50;

        /// <summary>
        /// プレイ履歴リスト更新時刻
        /// 4:00が過ぎたら消える
        /// </summary>
        public const Int32 PlayedHistoryRefreshHour = 4;
    }
}
