using System;

namespace Geo.Common.GameParameter
{
    public enum MemberRelation : Int32
    {
        /// <summary>
        /// Unkown is 0; Self is 4.
        /// </summary>
        Unkown = 0,             // 不明
        Friend = 1,             // フレンド
        FriendOfFriend = 2,     // フレンドのフレンド
        Other = 3,              // その他：フレンドでもその友達でもない
        Self = 4,               // 自分自身
        // The same values under the names the client uses.
        REQUEST_SENT = 5,
        REQUEST_RECEIVED = 6,
    }
}
