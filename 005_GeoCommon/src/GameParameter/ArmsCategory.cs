namespace Geo.Common.GameParameter {
	/// <summary>
	/// The trailing comments record each numeric value; keep them in step if members are reordered.
	/// </summary>
	public enum ArmsCategory : byte {
		None,	//	0
		Blades,	//	1
		Guns,	//	2
		Shields,//	3
		PredatorUnits,//	4
		Upgrades,//	5
		Bullets,//	6
	}
}
