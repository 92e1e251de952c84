using System;

namespace Geo.Common.GameParameter
{
    public enum RequestPartyResultCode : Int32
    {
        /// <summary>
        /// DenySuccess (11) reports a completed refusal, not a failure.
        /// </summary>
        Success = 0,            // 成功
        DenyPartyRequest = 1,   // パーティー申請を拒否してくる相手
        FullPartyList = 2,      // 満員
        Blacklisted = 3,        // ブラックリストされている
        RequestAlready = 4,     // すでに申請をしている
        AlreadyParty = 5,       // 申請相手がすでにパーティー所属
        NotReceiveOrder = 6,    // オーダー未受注
        NoSuchParty = 7,        // パーティー情報がない
        MailDeleteError = 8,    // メールの削除に失敗
        NoSuchPlayer = 9,       // プレイヤーが見つからない
        NoSuchMail = 10,        // メールが見つからない
        DenySuccess = 11,       // 拒否に成功
        WrongPassword = 12,     // パスワード間違い
        OrderActive = 13,       // 自分にもしくは申請相手にオーダーがアクティブである
        /// <summary>
        /// Unlike the other result enums, UnknownError here is 14.
        /// </summary>
        UnknownError = 14,      // 不明なエラー
        // The same values under the names the client uses.
        ALREADY_DENY = DenyPartyRequest,
        // The invite's party or leader is gone; a server exception reads as the unknown error.
        LeaderCanceled = NoSuchParty,
        InvalidLeader = NoSuchPlayer,
        ExceptionSR = UnknownError,
        // No code above means the guest refusals, so they are values of the client's own.
        UseNodeCodeNG_Guest = 15,
        OnlyEntrustNG_Guest = 16,
    }
}
