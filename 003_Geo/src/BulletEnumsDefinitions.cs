/*
 * Static converters from bullet enums to the UIBtlSpritesManager enums used by the battle UI. Each
 * named icon type maps to its own UI bullet type. Elements map onto UI elements, and Aragami
 * bullet sizes S through LL map onto the ARGM_ types. Any value not named in a switch falls
 * through to NONE.
 */
using UnityEngine;

public class BulletEnumsDefinitions {
	/**
	 * 引数の弾の種類をUI上での弾種に変換します
	 */
	public static UIBtlSpritesManager.BulletType ConvertToBulletTypeUI(BulletIconType _type) {
		switch(_type) {
		case BulletIconType.Shot:
			return UIBtlSpritesManager.BulletType.BULLET;
		case BulletIconType.Control:
			return UIBtlSpritesManager.BulletType.CONTROL;
		case BulletIconType.Bomb:
			// Several icon types use different UI names: Bomb becomes EXPLOSION, Orb becomes BALL
			// and Radial becomes EMMITER.
			return UIBtlSpritesManager.BulletType.EXPLOSION;
		case BulletIconType.Laser:
			return UIBtlSpritesManager.BulletType.LASER;
		case BulletIconType.Orb:
			return UIBtlSpritesManager.BulletType.BALL;
		case BulletIconType.Radial:
			return UIBtlSpritesManager.BulletType.EMMITER;
		case BulletIconType.ShotGun:
			return UIBtlSpritesManager.BulletType.SHOT_GUN;
		case BulletIconType.Sniper:
			return UIBtlSpritesManager.BulletType.SNIPER;
		case BulletIconType.Rapid:
			return UIBtlSpritesManager.BulletType.RAPID_FIRE;
		case BulletIconType.None:
			return UIBtlSpritesManager.BulletType.NONE;
		}
		return UIBtlSpritesManager.BulletType.NONE;
	}

	/**
	 * 引数の弾の属性をUI上での属性に変換します
	 */
	public static UIBtlSpritesManager.ElementType ConvertToBulletElementUI(BulletElementType _type) {
		switch(_type) {
		case BulletElementType.Fire: return UIBtlSpritesManager.ElementType.FIRE;
		case BulletElementType.Ice: return UIBtlSpritesManager.ElementType.ICE;
		// Thunder is shown as LIGHTNING, and Venom below is shown as POISON.
		case BulletElementType.Thunder: return UIBtlSpritesManager.ElementType.LIGHTNING;
		case BulletElementType.God: return UIBtlSpritesManager.ElementType.GOD;
		case BulletElementType.Venom: return UIBtlSpritesManager.ElementType.POISON;
		// Bind and Hold have no UI element of their own and show as NONE, the same as None itself.
		case BulletElementType.Bind: return UIBtlSpritesManager.ElementType.NONE;	//なぞ
		case BulletElementType.Hold: return UIBtlSpritesManager.ElementType.NONE;	//なぞ
		case BulletElementType.Heal: return UIBtlSpritesManager.ElementType.HEAL;
		case BulletElementType.None: return UIBtlSpritesManager.ElementType.NONE;
		}
		return UIBtlSpritesManager.ElementType.NONE;
	}

	/**
	 * アラガミの弾の大きさをUI上での弾種に変換します
	 */
	public static UIBtlSpritesManager.BulletType ConvertToAragamiBulletTypeUI(BulletSize _size) {
		switch(_size) {
		case BulletSize.S:	return UIBtlSpritesManager.BulletType.ARGM_S;
		case BulletSize.M:	return UIBtlSpritesManager.BulletType.ARGM_M;
		case BulletSize.L:	return UIBtlSpritesManager.BulletType.ARGM_L;
		case BulletSize.LL:	return UIBtlSpritesManager.BulletType.ARGM_LL;
		}
		// Sizes outside S to LL give the plain NONE type rather than an ARGM one.
		return UIBtlSpritesManager.BulletType.NONE;
	}
}
