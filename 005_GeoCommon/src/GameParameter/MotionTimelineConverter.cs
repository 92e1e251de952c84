/*
 * Converts between motion timeline ids and weapon categories. The equip number sits in the two
 * digits starting at the eighth from the right. GetArmsCategory extracts it with GetEquipId and
 * maps it, while GetMotionTimelineId scales a category's equip value back into that position.
 */
using System;

namespace Geo.Common.GameParameter
{
	/// <summary>
	/// 数値をゲーム用データに変換
	/// </summary>
	public class MotionTimelineConverter
	{
		// 装備用武器の開始桁
		public const int EquipIdDigit = 7;
		// 装備用武器の桁数
		public const int EquipIdFigures = 2;

		/// <summary>
		/// モーションタイムラインIDから装備番号に変換
		/// </summary>
		public static int GetEquipId(int _motion_time_line_id)
		{
			// The modulo keeps the lower nine digits and the division drops the lower seven. For
			// example, 1140000123 gives 140000123 and then 14. A negative id keeps its sign under
			// C# %, so it matches no category.
			int _id = _motion_time_line_id % (int)Math.Pow(10, 9)
									/ (int)Math.Pow(10, MotionTimelineConverter.EquipIdDigit);
			return _id;
		}

		/// <summary>
		/// モーションタイムラインIDから武器カテゴリに変換
		/// </summary>
		public static ArmsFormCategory GetArmsCategory(int _motion_time_line_id)
		{
			int _id = GetEquipId(_motion_time_line_id);
			// Only 11 to 16 map to categories, and any other extracted number returns None.
			switch (_id)
			{
				case 11:
					return ArmsFormCategory.BusterBlade;
				case 12:
					return ArmsFormCategory.ShortBlade;
				case 13:
					return ArmsFormCategory.LongBlade;
				case 14:
					return ArmsFormCategory.BoostHammer;
				case 15:
					return ArmsFormCategory.ChargeSpear;
				case 16:
					return ArmsFormCategory.VariantScythe;
				default:
					return ArmsFormCategory.None;
			}
		}

		/// <summary>
		/// 武器カテゴリからモーションタイムラインIDに変換
		/// </summary>
		public static int GetMotionTimelineId(ArmsFormCategory _src)
		{
			int _id;
			switch (_src)
			{
				case ArmsFormCategory.BusterBlade:
					_id = (int)MotionTimelineEquipId.Buster;
					break;
				case ArmsFormCategory.ShortBlade:
					_id = (int)MotionTimelineEquipId.Short;
					break;
				case ArmsFormCategory.LongBlade:
					_id = (int)MotionTimelineEquipId.Long;
					break;
				case ArmsFormCategory.BoostHammer:
					_id = (int)MotionTimelineEquipId.Hammer;
					break;
				case ArmsFormCategory.ChargeSpear:
					_id = (int)MotionTimelineEquipId.Spear;
					break;
				case ArmsFormCategory.VariantScythe:
					_id = (int)MotionTimelineEquipId.Scythe;
					break;
				default:
					// Unmapped categories, including None, give 0, which GetArmsCategory turns
					// back into None.
					return 0;
			}
			// An equip value v becomes v×10^7 with all lower digits zero. For example, 15 becomes
			// 150000000, and GetEquipId reads 15 back from it.
			return _id * (int)Math.Pow(10, EquipIdDigit);
		}
	}
}
