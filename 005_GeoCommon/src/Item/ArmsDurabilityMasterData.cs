/*
 * Holds a weapon's default and maximum durability, fixed at construction; InvalidData has both set
 * to zero.
 */
using System;

namespace Geo.Common.Item
{
	/// <summary>
	/// 武器耐久パラメータ
	/// </summary>
	[Obsolete]
	public class ArmsDurabilityMasterData
	{
		/// <summary>
		/// Fraction of the repair price charged per missing durability point, as
		/// ArmsRepairCalculator.Cost applies it.
		/// </summary>
		public const double HitPointRate = 0.001;

		[Obsolete]
		public const float  BrokenBladeDamageRate = 0.5f;

		private int default_durability;

		private int max_durability;

		public static readonly ArmsDurabilityMasterData
			InvalidData = new ArmsDurabilityMasterData(0, 0);

		public int Default {
			get { return this.default_durability; }
			private set { this.default_durability = value; }
		}

		public int Max {
			get { return this.max_durability; }
			private set { this.max_durability = value; }
		}
				
		public ArmsDurabilityMasterData(int _default_durability, int _max_durability)
		{
			Default = _default_durability;
			Max = _max_durability;
		}

	}
}
