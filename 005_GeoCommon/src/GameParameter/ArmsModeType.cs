namespace Geo.Common.GameParameter {
	/// <summary>
	/// Blades is 0 and Guns is 1.
	/// </summary>
	public enum ArmsModeType : byte{
		Blades,
		Guns,
	}
}
