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
		// The same values under the names the client uses.
		Blade = Blades,
		BLADE = Blades,
		WeaponRight = Blades,
		ARM_RIGHT = Blades,
		Melee = Blades,
		// The slot whose item FieldPlayerData loads bullet resources for, beside PASSIVE_SHOT.
		WEAPON = BulletMain,
		EquipWeapon1 = Blades,
		WEAPON1 = Blades,
		Gun = Guns,
		GUN = Guns,
		WeaponLeft = Guns,
		ARM_LEFT = Guns,
		Shot = Guns,
		EquipWeapon2 = Guns,
		WEAPON2 = Guns,
		Shield = Shields,
		SHIELD = Shields,
		EquipWeapon3 = Shields,
		WEAPON3 = Shields,
		BulletRight = BulletMain,
		BulletLeft = BulletSub,
		// The bullet slots PlayerBullet reserves the main and the sub shot from.
		ARM_R = BulletMain,
		ARM_L = BulletSub,
		PASSIVE_SHOT = BulletSub,
		Bottom = Bottoms,
		Face = AccessoryFace,
		Back = AccessoryBack,
		Hip = AccessoryHip,
		Max = MAX,
		PREDATOR1 = BulletMain,
		PREDATOR2 = BulletSub,
		PREDATOR_UNIT1 = PredatorUnits,
		PREDATOR_UNIT2 = PredatorUnitsSub1,
		PREDATOR_UNIT3 = PredatorUnitsSub2,
		SMART_UNIT1 = Upgrades1,
		SMART_UNIT2 = Upgrades2,
		AVATAR1 = Cap,
		AVATAR2 = Tops,
		AVATAR3 = Bottoms,
		ACCESSORY1 = AccessoryHip,
		ACCESSORY2 = AccessoryFace,
		ACCESSORY3 = AccessoryBack,
	}
}
