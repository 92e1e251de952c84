using System;

namespace Geo.Common.GameParameter {
    public static class PartyParameter {
        /// <summary>
        /// パーティー最大数
        /// </summary>
        public const Int32 PartyListMax = 4;

        /// <summary>
        /// パーティー申請メールタイトル
        /// </summary>
        public const String PartyRequestMailSubject = "パーティー申請が届きました";

        /// <summary>
        /// パーティー申請メール本文
        /// </summary>
        public const String PartyRequestMailContent = "{0}\nから、パーティー申請が届きました。\n{0}\nを、パーティー登録しますか？";

       /// <summary>
        /// 無効なパーティーID
        /// </summary>
        public const Int32 InvalidPartyId = 0;
    }
}
