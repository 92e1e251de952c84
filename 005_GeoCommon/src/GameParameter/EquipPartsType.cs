namespace Geo.Common.GameParameter
{
	/// <summary>
	/// Slot indices start at 0.
	/// </summary>
	public enum EquipPartsType:byte{
		Blades,
		Guns,
		Shields,
		Upgrades1,
		Upgrades2,
		Upgrades3,
		BulletMain,
		BulletSub,
		Cap,

		Tops,
		Bottoms,

		AccessoryHead,
		AccessoryFace,
		AccessoryBack,
		AccessoryHip,

		PredatorUnits,
		PredatorUnitsSub1,
		PredatorUnitsSub2,
		/// <summary>
		/// MAX is 18, the slot count; use it for array sizes, not as a slot.
		/// </summary>
		MAX,
	}
}
