namespace Geo.Common
{
	#region 物理属性

	/// <summary>
	/// 弾丸攻撃属性：貫きダメージ
	/// </summary>
	public class PlayerProjectileBulletPierceDamage : PlayerProjectileBulletDamageBase
	{
		/// <summary>
		/// Bullets use the gun resistances for physical elements but share the elemental ones with
		/// melee.
		/// </summary>
		public PlayerProjectileBulletPierceDamage()
			: base(EnemyResistanceId.GunPierce)
		{ }

		/// <summary>
		/// 弾の攻撃パラメータから貫きから属性値を取得
		/// </summary>
		/// <param name="_master"></param>
		/// <returns></returns>
		protected override int get_projectile_attribute(MasterData.IPlayerProjectileDataMaster _master)
		{
			return _master.PiercePower;
		}

		/// <summary>
		/// 銃の攻撃パラメータから貫きから影響を受けた率を取得
		/// </summary>
		/// <param name="_gun"></param>
		/// <returns></returns>
		protected override int get_gun_attribute_rate(PlayerSecondaryStatus.GunAttackStatus _gun)
		{
			return _gun.Pierce.Sum;
		}
	}

	/// <summary>
	/// 弾丸攻撃属性：打ダメージ
	/// </summary>
	public class PlayerProjectileBulletCrushDamage : PlayerProjectileBulletDamageBase
	{
		public PlayerProjectileBulletCrushDamage()
			: base(EnemyResistanceId.GunCrush)
		{ }

		/// <summary>
		/// 弾の攻撃パラメータから打ち属性値を取得
		/// </summary>
		/// <param name="_master"></param>
		/// <returns></returns>
		protected override int get_projectile_attribute(MasterData.IPlayerProjectileDataMaster _master)
		{
			// Crush damage reads BreakPower, the same field the melee redistribution uses for
			// crush.
			return _master.BreakPower;
		}

		/// <summary>
		/// 銃の攻撃パラメータから打ち属性影響を受けた率を取得
		/// </summary>
		/// <param name="_gun"></param>
		/// <returns></returns>
		protected override int get_gun_attribute_rate(PlayerSecondaryStatus.GunAttackStatus _gun)
		{
			return _gun.Crush.Sum;
		}
	}
	#endregion

	#region 属性属性

	/// <summary>
	/// 弾丸攻撃属性：炎属性ダメージ
	/// </summary>
	public class PlayerProjectileBulletFireDamage : PlayerProjectileBulletDamageBase
	{
		public PlayerProjectileBulletFireDamage()
			: base(EnemyResistanceId.Fire)
		{ }

		/// <summary>
		/// 弾の攻撃パラメータから炎属性値を取得
		/// </summary>
		/// <param name="_master"></param>
		/// <returns></returns>
		protected override int get_projectile_attribute(MasterData.IPlayerProjectileDataMaster _master)
		{
			return _master.FirePower;
		}

		/// <summary>
		/// 銃の攻撃パラメータから炎属性から影響を受けた率を取得
		/// </summary>
		/// <param name="_gun"></param>
		/// <returns></returns>
		protected override int get_gun_attribute_rate(PlayerSecondaryStatus.GunAttackStatus _gun)
		{
			return _gun.Fire.Sum;
		}
	}

	/// <summary>
	/// 弾丸攻撃属性：氷属性ダメージ
	/// </summary>
	public class PlayerProjectileBulletIceDamage : PlayerProjectileBulletDamageBase
	{
		public PlayerProjectileBulletIceDamage()
			: base(EnemyResistanceId.Ice)
		{ }

		/// <summary>
		/// 弾の攻撃パラメータから氷属性値を取得
		/// </summary>
		/// <param name="_master"></param>
		/// <returns></returns>
		protected override int get_projectile_attribute(MasterData.IPlayerProjectileDataMaster _master)
		{
			return _master.IcePower;
		}

		/// <summary>
		/// 銃の攻撃パラメータから氷属性属性影響を受けた率を取得
		/// </summary>
		/// <param name="_gun"></param>
		/// <returns></returns>
		protected override int get_gun_attribute_rate(PlayerSecondaryStatus.GunAttackStatus _gun)
		{
			return _gun.Ice.Sum;
		}
	}

	/// <summary>
	/// 弾丸攻撃属性：雷属性ダメージ
	/// </summary>
	public class PlayerProjectileBulletThunderDamage : PlayerProjectileBulletDamageBase
	{
		public PlayerProjectileBulletThunderDamage()
			: base(EnemyResistanceId.Thunder)
		{ }

		/// <summary>
		/// 弾の攻撃パラメータから雷属性値を取得
		/// </summary>
		/// <param name="_master"></param>
		/// <returns></returns>
		protected override int get_projectile_attribute(MasterData.IPlayerProjectileDataMaster _master)
		{
			return _master.ThunderPower;
		}

		/// <summary>
		/// 銃の攻撃パラメータから雷属性属性影響を受けた率を取得
		/// </summary>
		/// <param name="_gun"></param>
		/// <returns></returns>
		protected override int get_gun_attribute_rate(PlayerSecondaryStatus.GunAttackStatus _gun)
		{
			return _gun.Thunder.Sum;
		}
	}

	/// <summary>
	/// 弾丸攻撃属性：神属性ダメージ
	/// </summary>
	public class PlayerProjectileBulletGodDamage : PlayerProjectileBulletDamageBase
	{
		public PlayerProjectileBulletGodDamage()
			: base(EnemyResistanceId.God)
		{ }

		/// <summary>
		/// 弾の攻撃パラメータから神属性値を取得
		/// </summary>
		/// <param name="_master"></param>
		/// <returns></returns>
		protected override int get_projectile_attribute(MasterData.IPlayerProjectileDataMaster _master)
		{
			return _master.GodPower;
		}

		/// <summary>
		/// 銃の攻撃パラメータから神属性属性影響を受けた率を取得
		/// </summary>
		/// <param name="_gun"></param>
		/// <returns></returns>
		protected override int get_gun_attribute_rate(PlayerSecondaryStatus.GunAttackStatus _gun)
		{
			return _gun.God.Sum;
		}
	}

	#endregion

}
