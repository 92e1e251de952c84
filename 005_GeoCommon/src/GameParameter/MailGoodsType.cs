using System;

namespace Geo.Common.GameParameter
{
    /// <summary>
    /// Each member is a single bit, so the goods kinds combine. For example, Item | TaldavexCredit is
    /// 0x03.
    /// </summary>
    [Flags]
    public enum MailGoodsType : byte
    {
        None        = 0x00,
        Item        = 0x01, // アイテム
        TaldavexCredit= 0x02, // フレンリルクレジット
        VirtualMoney= 0x04, // 仮想マネー（ゲーム内のお金）
        ProductItem = 0x08, // 加工アイテム  
    }
}
