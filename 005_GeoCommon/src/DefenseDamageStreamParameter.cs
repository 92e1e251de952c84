namespace Geo.Common
{
	/// <summary>
	/// Copy of a defense status that damage streams can change without touching the source.
	/// </summary>
	public class DefenseDamageStreamParameter : IDefenseBattleStatus, IAttributeStatusData
	{
		/// <summary>
		/// 物理防御力
		/// </summary>
		public int Physical { get; set; }

		/// <summary>
		/// 火属性防御力
		/// </summary>
		public int Fire { get; set; }
		/// <summary>
		/// 氷属性防御力
		/// </summary>
		public int Ice { get; set; }
		/// <summary>
		/// 雷属性防御力
		/// </summary>
		public int Thunder { get; set; }
		/// <summary>
		/// 神属性防御力
		/// </summary>
		public int God { get; set; }

		public float DamageCutRate { get; set; }

		public float GuardDamageCutRate { get; set; }

		/// <param name="_base"></param>
		public DefenseDamageStreamParameter(IDefenseBattleStatus _base) 
		{
			// Every value is copied at construction; later changes to the source are not seen.
			Physical = _base.Physical;
			Fire = _base.Fire;
			Ice = _base.Ice;
			Thunder = _base.Thunder;
			God = _base.God;
			DamageCutRate = _base.DamageCutRate;
			GuardDamageCutRate = _base.GuardDamageCutRate;
		}
	}
}
