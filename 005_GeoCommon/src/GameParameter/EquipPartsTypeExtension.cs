/*
 * Provides the number of EquipPartsType members and two fixed lists of part types, all set once
 * when the class is initialised. The upgrade list holds the three Upgrades slots. The skill list
 * has sixteen entries, those three included.
 */
using System;

namespace Geo.Common.GameParameter
{
	public static class EquipPartsTypeExtension
	{
		/// <summary>
		/// Counted with Enum.GetValues, so the count follows changes to the enum without an edit
		/// here.
		/// </summary>
		public static readonly int Count = Enum.GetValues(typeof(EquipPartsType)).Length;

		//! <summary>強化パーツ種類</summary>
		public static readonly EquipPartsType[] UpgradePartsTypes =
		{
			EquipPartsType.Upgrades1,
			EquipPartsType.Upgrades2,
			EquipPartsType.Upgrades3,
		};

		//! <summary>スキル持ちパーツ種類</summary>
		public static readonly EquipPartsType[] HasArmsSkillPartsTypes =
		{
			EquipPartsType.Blades,
			EquipPartsType.Guns,
			EquipPartsType.Shields,
			EquipPartsType.PredatorUnits,
			EquipPartsType.PredatorUnitsSub1,
			EquipPartsType.PredatorUnitsSub2,
			EquipPartsType.Upgrades1,
			EquipPartsType.Upgrades2,
			EquipPartsType.Upgrades3,
			EquipPartsType.Cap,
			EquipPartsType.Tops,
			EquipPartsType.Bottoms,
			EquipPartsType.AccessoryHead,
			EquipPartsType.AccessoryFace,
			EquipPartsType.AccessoryBack,
			EquipPartsType.AccessoryHip,
		};
		
	}
}
