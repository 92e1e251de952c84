namespace Geo.Common.Payment
{
    /// <summary>
    /// Purchasable system products; ids are fixed and shared with the store side, so never
    /// renumber.
    /// </summary>
    public enum SystemProductId : int
    {
        Unknown = 0,
        /// <summary>
        /// Store ids start at 99000001 and rise by one per product.
        /// </summary>
        Revive = 99000001,
        GetAllRewards = 99000002,
        FullMissionPoint = 99000003,
        ExpandStorage = 99000004,//牙保管室
        ExpandCharSlot = 99000005,//キャラクター保存数量
        ResetPAP = 99000006,//プレイヤースキル
        ResetAbyssPoint = 99000007,//アビス因子
        ExpandBag = 99000008,//所持数拡張
        ResetLeaderSkill = 99000009,//リーダースキル
        // The same values under the names the client uses.
        // The product MissionManager sells to fill the mission points.
        BILLION15 = FullMissionPoint,
    }
}
