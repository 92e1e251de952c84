/*
 * Builds a fixed snapshot of one friend for a detail view. The constructor reads the id, name,
 * level, login state and last login time, and resolves the server name plus bond level and
 * progress through shared lookups. It then picks at most one location text. Every property has a
 * private setter, so nothing changes after construction.
 */
using System;
using Geo.Common.GameParameter;

/// <summary>
/// フレンドの詳細データクラス
/// </summary>
public class FriendDetailData
{
    // ********************************************************************************
    // コンストラクタ
    // ********************************************************************************

    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="_friend">フレンド</param>
    public FriendDetailData(IFriend _friend)
    {
        // Every field is copied here, so later changes to the friend element are not seen.
        playerId = _friend.PlayerId;
        playerName = _friend.PlayerName;
        playerLevel = _friend.Level;
        friendStatus = _friend.LoginCondition;
        lastLoginTicks = _friend.LastLoginTime;
        // The server value is turned into display text here, so only the name is kept, not the raw
        // server value.
        serverName = Singleton<TextDataManager>.Instance.GetServerName(_friend.Server);

        // 絆
        bondsLevel = Friendly.GetLevel(_friend.Friendly);
        // Both bond values come from the same raw friendly value, so level and progress always
        // describe the same state.
        bondsCurrentExpPer = Friendly.GetNextLevelProgressRate(_friend.Friendly);

        // 居場所（ログアウト中は古い値のことがあるので出さない）
        detailText = string.Empty;
        if (friendStatus != LoginCondition.Logout)
        {
            // The checks run in order, so an order id wins over a mission id and a mission id over
            // a field id; 0 means none. For example, OrderId 0 and MissionId 12 give the mission
            // text.
            if (_friend.OrderId != 0)
            {
                // The menu text is used as a format string, and its placeholder receives the
                // order's name text.
                detailText = string.Format(
                    Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.FriendDetailOrder),
                    OrderCommon.GetOrderNameText(OrderCommon.GetOrderData(_friend.OrderId)));
            }
            else if (_friend.MissionId != 0)
            {
                detailText = string.Format(
                    Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.FriendDetailMission),
                    Singleton<MissionDataManager>.Instance.GetMissionName(_friend.MissionId));
            }
            else if (_friend.FieldSetId != 0)
            {
                // The field set id is narrowed to ushort for the model lookup, and the field name
                // text comes from the resulting model id, not the set id.
                FieldModelId field_model_id = Singleton<FieldDataManager>.Instance.GetFieldModelId((ushort)_friend.FieldSetId);
                detailText = string.Format(
                    Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.FriendDetailField),
                    Singleton<TextDataManager>.Instance.GetFieldNameText(field_model_id));
            }
        }
    }

    // ********************************************************************************
    // プロパティ宣言
    // ********************************************************************************

    /// <summary>
    /// プレイヤーID
    /// </summary>
    public int playerId { get; private set; }

    /// <summary>
    /// プレイヤー名
    /// </summary>
    public string playerName { get; private set; }

    /// <summary>
    /// レベル
    /// </summary>
    public int playerLevel { get; private set; }

    /// <summary>
    /// ログイン状態
    /// </summary>
    public LoginCondition friendStatus { get; private set; }

    /// <summary>
    /// 最終ログイン日時（DateTime の Ticks）
    /// </summary>
    public long lastLoginTicks { get; private set; }

    /// <summary>
    /// サーバー名
    /// </summary>
    public string serverName { get; private set; }

    /// <summary>
    /// 絆レベル
    /// </summary>
    public int bondsLevel { get; private set; }

    /// <summary>
    /// 次の絆レベルまでの進み具合（0～1）
    /// </summary>
    public float bondsCurrentExpPer { get; private set; }

    /// <summary>
    /// 詳細テキスト
    /// </summary>
    public string detailText { get; private set; }
}
