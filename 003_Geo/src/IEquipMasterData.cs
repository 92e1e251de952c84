/*
 * Extends item master data with equipment fields: model, arms category and form, durability,
 * repair price, inherited and unique skills, enhancement limit, bullet edit id, target gender and
 * avatar type, attribute, and slot cost and limit type.
 */
using Geo.Common;
using Geo.Common.GameParameter;
using Geo.Common.Item;

public interface IEquipMasterData : IItemMasterData {

    string ModelID { get; }

    int TrailGradationID { get; }
    ArmsCategory ArmsCategory { get; }
    ArmsFormCategory ArmsFormCategory { get; }
    ArmsDurabilityMasterData ArmsDurability { get; }

    int RepairPrice { get; }
    ArmsSkillStatus InheritanceArmsSkill { get; }
    ArmsSkillStatus UniqueArmsSkill { get; }
    ArmsAttributeEnhanceMasterData MaxArmsEnhanceAttributeData { get; }
    int BulletEditID { get; }
    GenderType TargetGender { get; }
    AvatarType AvatarTypeID { get; }
    ArmsAttribute ArmsAttribute { get; }

    // 捕喰者装備用に追加
    int SlotCost { get; }
    PredatorUnitsSlotLimitType PredatorUnitsSlotLimitType { get; }
}
