/*
 * Builds muzzle-flash effect names by appending an element suffix to ef_bl_shot. Fire, Ice,
 * Thunder and God get their own suffixes. Heal is turned into None first, so like every other
 * element it yields the bare base name.
 */
using UnityEngine;

public class BulletEffectNameCreater {
	private static string effect_muzzle_flash_name_base = "ef_bl_shot";

	/**
	 * マズルエフェクトの名前の作成
	 * @param BulletElementType 名前の元になる属性
	 * @return string マズルフラッシュエフェクトの名前
	 */
	public static string CreateMuzzleFlushName(BulletElementType _element) {
		// Without this step Heal would map to the _cure suffix.
		if(_element == BulletElementType.Heal) {
			_element = BulletElementType.None;
		}
		return effect_muzzle_flash_name_base + get_effect_attribute_name(_element);
	}

	/**
	 * 属性からエフェクト名に必要なサチュレーションの取り出し
	 */
	private static string get_effect_attribute_name(BulletElementType _type) {
		string name_attribute = string.Empty;
		switch(_type) {
		case BulletElementType.Fire: name_attribute = "_flame"; break;
		case BulletElementType.Ice: name_attribute = "_frozen"; break;
		case BulletElementType.Thunder: name_attribute = "_thunder"; break;
		case BulletElementType.God: name_attribute = "_god"; break;
		case BulletElementType.Heal: name_attribute = "_cure"; break;
		default: 							//上記に入らないもの
			break;
		}
		return name_attribute;
	}
}
