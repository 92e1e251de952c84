/*
 * Extension methods that sort ItemCategoryAndFilterType values into the "all" group and the wider
 * non-filter group.
 */
namespace MocaTable
{
    public static class ItemCategoryAndFilterTypeUtility
    {
        /// <summary>
        /// ALL系フィルタかどうか
        /// </summary>
        public static bool IsAllType(this ItemCategoryAndFilterType _type)
        {
            switch (_type)
            {
                case ItemCategoryAndFilterType.All:
                case ItemCategoryAndFilterType.AllArms:
                case ItemCategoryAndFilterType.AllArmsWithPredatorUnits:
                    return true;

                default:
                    return false;
            }
        }
        /// <summary>
        /// ノンフィルタかどうか
        /// </summary>
        public static bool IsNonFilterType(this ItemCategoryAndFilterType _type)
        {
            // Every all-type also counts as non-filter, so the true cases are All, AllArms,
            // AllArmsWithPredatorUnits, Bullets, Upgrades and PredatorUnits; every other value is
            // false.
            if (_type.IsAllType()) { return true; }

            switch (_type)
            {
                case ItemCategoryAndFilterType.Bullets:
                case ItemCategoryAndFilterType.Upgrades:
                case ItemCategoryAndFilterType.PredatorUnits:
                    return true;

                default:
                    return false;
            }
        }
    }
}
