/*
 * Gives byte codes for what moved an item; System through ConvertBox count from 0 to 19 in order.
 */
namespace Geo.Common.GameParameter
{
    public enum ItemSystemType : byte
    {
        System,
        Buy,
        Sell,
        Drop,
        Dispose,
        Use,
        Move,
        GradeUp,
        Repair,
        LearnAbyssFactor,
        MissionReward,
        Mail,
        Craft,
        Dismantle,
        AttributeEnhance,
        OrderReward,
        SkillInstall,
        TransferWeb,
        AvatarSkillInstall,
        ConvertBox,

        Debug = 20,

        /// <summary>
        /// Rounded and Admin take the top byte values, 254 and 255, which leaves 21 to 253 unused.
        /// </summary>
        Rounded = 254,
        Admin = 255,
    }
}
