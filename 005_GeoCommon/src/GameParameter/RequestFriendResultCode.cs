/*
 * Gives friend request results as Int32: Success is 0, and each failure reason has its own code up
 * to UnknownError 6.
 */
using System;

namespace Geo.Common.GameParameter
{
    public enum RequestFriendResultCode : Int32
    {
        Success = 0,            // 成功！
        DenyFriendRequest = 1,  // フレンド申請を拒否してくる相手
        FullFriendList = 2,     // 満員
        Blacklisted = 3,        // ブラックリストされている
        RequestAlready = 4,     // すでに申請をしている
        AlreadyFriend = 5,      // 申請相手がすでにフレンド
        UnknownError = 6,       // 不明なエラー
    }
}
