using System;

namespace Geo.Common.GameParameter
{
    /// <summary>
    /// コミュニティーコマンド
    /// </summary>
    public enum CommunityCommandType : Int32
    {
        /// <summary>
        /// フレンドリスト情報取得
        /// </summary>
        FriendList = 0,
        /// <summary>
        /// フレンド申請
        /// </summary>
        RequestFriend = 1,
        /// <summary>
        /// フレンド削除
        /// </summary>
        RemoveFriend = 2,
        /// <summary>
        /// フレンド申請レスポンス
        /// </summary>
        ResponseFriend = 3,
        /// <summary>
        /// プレイ履歴リスト情報取得
        /// </summary>
        PlayedHistory = 4,
        // The same values under the names the client uses.
        FRIEND_LIST = FriendList,
    }
}
