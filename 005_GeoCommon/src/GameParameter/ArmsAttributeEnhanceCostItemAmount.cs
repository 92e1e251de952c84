/*
 * Holds cost item amounts for attribute enhancement, one per material grade S through E, and
 * separately pairs a material grade with an item master id. The struct is read one grade at a time
 * through Find and combined with the + operator, which returns a new value and never changes
 * either operand. The material class is an immutable pairing.
 */
namespace Geo.Common.GameParameter
{
	/// <summary>
	/// [NOTE] param_arms_attribute_enhance_material系のコストアイテム増減量表現用データ
	///		ただし、行番号（1 ～ MaxArmsAttributeLevel）を間接的に持っているので、
	///		保持したデータは直に対応するコストアイテム増減量を指すか、
	///		コストアイテム増減量リストの次列番号（+1）を指す
	/// </summary>
	public struct ArmsAttributeEnhanceCostItemAmount
	{
		/// <summary>
		/// Returned by Find for any material type other than S to E.
		/// </summary>
		public const int AMOUNT_ZERO = 0;

		public int AmountMaterial_S { get; private set; }
		public int AmountMaterial_A { get; private set; }
		public int AmountMaterial_B { get; private set; }
		public int AmountMaterial_C { get; private set; }
		public int AmountMaterial_D { get; private set; }
		public int AmountMaterial_E { get; private set; }

		/// <summary>
		/// The :this() call zero-initialises the struct first, which lets the auto-property setters
		/// be assigned inside a struct constructor.
		/// </summary>
		public ArmsAttributeEnhanceCostItemAmount(
			int _amount_s, 
			int _amount_a, 
			int _amount_b, 
			int _amount_c, 
			int _amount_d,
			int _amount_e)
			:this()
		{
			AmountMaterial_S = _amount_s;
			AmountMaterial_A = _amount_a;
			AmountMaterial_B = _amount_b;
			AmountMaterial_C = _amount_c;
			AmountMaterial_D = _amount_d;
			AmountMaterial_E = _amount_e;
		}

		/// <summary>
		/// 指定したコストアイテム素材タイプから
		/// 所持しているコストアイテム増減量を取得する
		/// </summary>
		/// <param cref="_type" />
		/// <returns>指定したコストアイテム素材の所持増減量</returns>
		public int Find(ArmsAttributeEnhanceMaterialType _type)
		{
			switch (_type)
			{
			case ArmsAttributeEnhanceMaterialType.Material_S:
				return AmountMaterial_S;
			case ArmsAttributeEnhanceMaterialType.Material_A:
				return AmountMaterial_A;
			case ArmsAttributeEnhanceMaterialType.Material_B:
				return AmountMaterial_B;
			case ArmsAttributeEnhanceMaterialType.Material_C:
				return AmountMaterial_C;
			case ArmsAttributeEnhanceMaterialType.Material_D:
				return AmountMaterial_D;
			case ArmsAttributeEnhanceMaterialType.Material_E:
				return AmountMaterial_E;
			default:
				return AMOUNT_ZERO;
			}
		}

		/// <summary>
		/// Adds field by field, so S amounts of 2 and 3 give 5. The private setters can be used in
		/// the initializer because the operator is declared inside the struct. The sums are plain
		/// int additions with no capping.
		/// </summary>
		public static ArmsAttributeEnhanceCostItemAmount operator +(ArmsAttributeEnhanceCostItemAmount _cost_items_a, ArmsAttributeEnhanceCostItemAmount _cost_items_b)
		{
			return new ArmsAttributeEnhanceCostItemAmount()
			{
				AmountMaterial_S = (_cost_items_a.AmountMaterial_S + _cost_items_b.AmountMaterial_S),
				AmountMaterial_A = (_cost_items_a.AmountMaterial_A + _cost_items_b.AmountMaterial_A),
				AmountMaterial_B = (_cost_items_a.AmountMaterial_B + _cost_items_b.AmountMaterial_B),
				AmountMaterial_C = (_cost_items_a.AmountMaterial_C + _cost_items_b.AmountMaterial_C),
				AmountMaterial_D = (_cost_items_a.AmountMaterial_D + _cost_items_b.AmountMaterial_D),
				AmountMaterial_E = (_cost_items_a.AmountMaterial_E + _cost_items_b.AmountMaterial_E)
			};
		}
	}

	/// <summary>
	/// Pairs a material grade with an item master id; both fields are set once in the constructor
	/// and cannot change afterwards.
	/// </summary>
	public class ArmsAttributeEnhanceMaterial 
	{
		public readonly ArmsAttributeEnhanceMaterialType MaterialType;
		public readonly int ItemMasterId;

		public ArmsAttributeEnhanceMaterial(ArmsAttributeEnhanceMaterialType _type, int _item_master_id)
		{
			MaterialType = _type;
			ItemMasterId = _item_master_id;
		}
	}
}
