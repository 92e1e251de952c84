/*
 * Sorts item types by what a player can do with them. Expendables, traps, boxes and order tickets
 * are usable, while arms and avatars are equippable. Every other type answers false to both.
 */
namespace Geo.Common.GameParameter
{
    public static class ItemTypeExtension
    {
        /// <summary>
        /// 使用できるかどうか
        /// </summary>
        public static bool IsUsable(this ItemType _type)
        {
            switch (_type)
            {
                case ItemType.Expendables:
                case ItemType.Trap:
                case ItemType.BOX:
                case ItemType.OrderTicket:
                    return true;
            }
            return false;
        }


        /// <summary>
		/// 装備できるかどうか
		/// </summary>
		public static bool IsEquipmentPossible(this ItemType _type)
		{
			if (_type == ItemType.Arms)
			{
				return true;
			}
			else if (_type == ItemType.Avatar)
			{
				return true;
			}
			// Usable types such as expendables also land here, so no type is both usable and
			// equippable.
			return false;
		}
    }
}
