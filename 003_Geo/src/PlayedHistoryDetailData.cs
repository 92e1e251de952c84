/*
 * Copies one recently-played entry from an IPlayedElement into read-only properties and builds the
 * localized reason text used by the list and the detail window. For Order, a menu format string is
 * filled with the order's name looked up through orderId; Mail, LinkAid, Party and Tell each use
 * their own fixed menu text. Any other type leaves detailText null.
 */
using System;
using Geo.Common.GameParameter;

/// <summary>
/// 最近遊んだ人の詳細データクラス
/// </summary>
public class PlayedHistoryDetailData
{
    // ********************************************************************************
    // コンストラクタ
    // ********************************************************************************

    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="_element">データ要素</param>
    public PlayedHistoryDetailData(IPlayedElement _element)
    {
        hasCommonFriend = _element.HasCommonFriend;
        Name = _element.Name;
        orderId = _element.OrderId;
        playerId = _element.PlayerId;
        Type = _element.Type;
        Level = _element.Level;

        // 遊んだ理由
        switch(Type)
        {
        case PlayedType.Order:
            // string.Format inserts the order name, looked up from orderId through OrderCommon, at
            // the format text's placeholder; orderId plays no part in the text for any other type.
            detailText = string.Format(
                Singleton<TextDataManager>.Instance.GetMenuTextData(
                    WordsAndText.MenuTextID.PlayedHistoryDetailOrder), 
                OrderCommon.GetOrderNameText(OrderCommon.GetOrderData(orderId)));
            break;
            
        case PlayedType.Mail:
            detailText = Singleton<TextDataManager>.Instance.GetMenuTextData(
                WordsAndText.MenuTextID.PlayedHistoryDetailMail);
            break;
            
        case PlayedType.LinkAid:
            detailText = Singleton<TextDataManager>.Instance.GetMenuTextData(
                WordsAndText.MenuTextID.PlayedHistoryDetailLinkAid);
            break;
            
        case PlayedType.Party:
            detailText = Singleton<TextDataManager>.Instance.GetMenuTextData(
                WordsAndText.MenuTextID.PlayedHistoryDetailParty);
            break;
            
        case PlayedType.Tell:
            detailText = Singleton<TextDataManager>.Instance.GetMenuTextData(
                WordsAndText.MenuTextID.PlayedHistoryDetailTell);
            break;
        }
    }

    // ********************************************************************************
    // プロパティ宣言
    // ********************************************************************************

    /// <summary>
    /// 共通のフレンドがいるかどうか
    /// 
    /// true : いる
    /// false : いない
    /// </summary>
    public bool hasCommonFriend{ get; private set;}

    /// <summary>
    /// 名前
    /// </summary>
    public string Name{ get; private set;}

    /// <summary>
    /// オーダーID
    /// </summary>
    public int orderId{ get; private set;}

    /// <summary>
    /// プレイヤーID
    /// </summary>
    public int playerId{ get; private set;}

    /// <summary>
    /// 遊んだタイプ
    /// </summary>
    public PlayedType Type{ get; private set;}

    /// <summary>
    /// レベル
    /// </summary>
    public int Level{ get; private set;}

    /// <summary>
    /// 詳細テキスト
    /// </summary>
    public string detailText{ get; private set; }
}
