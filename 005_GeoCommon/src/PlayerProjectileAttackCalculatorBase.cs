/*
 * Calculates hit damage for a projectile that the constructor fixes as either melee-typed or
 * bullet-typed. Before Calculate, ResetAttacker must store the projectile master and lived time,
 * update the attacker's hit distance and refresh status. For melee, Calculate folds the master's
 * powers into the attacker's melee status and fires melee projectile stream events. For bullets,
 * it fires bullet stream events. Either way it then defers to the base calculation. The physical
 * and elemental overrides choose the melee or bullet lists by the same type, and only the melee
 * sums are scaled by motion magnification.
 */
using System;
using System.Collections.Generic;
using System.Linq;


namespace Geo.Common
{
	/// <summary>
	/// 当たり判定を持つ弾丸（近接・射撃）ダメージ計算機
	/// </summary>
	public abstract class PlayerProjectileAttackCalculatorBase : PlayerAttackDamageCalculatorBase
	{

		#region アビメラ攻撃記述エリア
		//　インスタンスを生成したクラス内で記述してください
		static readonly IEnumerable<IPlayerMeleeAttackDamage> PhysicalDamageMelee 
			= new List<IPlayerMeleeAttackDamage>()
		{
			new PlayerMeleeSunderDamage(),
			new PlayerMeleePierceDamage(),
			new PlayerMeleeCrushDamage(),
		};

		/// <summary>
		/// The melee lists mirror those in the melee calculator. The bullet physical list has no
		/// sunder entry, so a master's SunderPower adds damage only on the melee path.
		/// </summary>
		static readonly IEnumerable<IPlayerMeleeAttackDamage> ElementalDamageMelee
			= new List<IPlayerMeleeAttackDamage>()
		{
			new PlayerMeleeFireDamage(), 
			new PlayerMeleeIceDamage(), 
			new PlayerMeleeThunderDamage(), 
			new PlayerMeleeGodDamage()
		};
		#endregion

		#region 銃攻撃記述エリア
		//　ライフル種の射撃攻撃用の属性

		// 物理属性


		static readonly List<IPlayerProjectileBulletDamage> PhysicalDamageBullet =
			new List<IPlayerProjectileBulletDamage>()
		{
			new PlayerProjectileBulletPierceDamage(),
			new PlayerProjectileBulletCrushDamage(),
		};

		// 属性攻撃
		static readonly List<IPlayerProjectileBulletDamage> ElementalDamageBullet
			= new List<IPlayerProjectileBulletDamage>()
		{
			new PlayerProjectileBulletFireDamage(), 
			new PlayerProjectileBulletIceDamage(), 
			new PlayerProjectileBulletThunderDamage(), 
			new PlayerProjectileBulletGodDamage()
		};

		#endregion
		
		/// <summary>
		/// Set once by the constructor. For any value other than Melee or Bullet, Calculate fires
		/// no stream events and both damage overrides return 0.
		/// </summary>
		private readonly GameParameter.ProjectileType calculate_type = GameParameter.ProjectileType.Invalid;
		private float lived_sec = 0.0f;
		/// <summary>
		/// Null until ResetAttacker runs, so ResetAttacker must come before Calculate.
		/// </summary>
		private MasterData.IPlayerProjectileDataMaster projectile_master = null;
		protected abstract override IDamageExecutor CreateDamageExecutor(int[] _damage);

		/// <param name="_type">計算基礎がメレーか射撃か</param>
		/// <param name="_attaker">計算に使用するAttaker情報</param>
		public PlayerProjectileAttackCalculatorBase(GameParameter.ProjectileType _type, IAttakerPlayerData _attaker)
			: base(_attaker, null)
		{
			calculate_type = _type;
		}

		/// <summary>
		/// 予約された必要な情報からダメージ計算機の情報を上書き
		/// </summary>
		/// <param name="_master">参照する弾のマスタデータ</param>
		/// <param name="_lived_sec">生成からの経過時間</param>
		public void ResetAttacker(MasterData.IPlayerProjectileDataMaster _master, float _lived_sec)
		{
			projectile_master = _master;
			lived_sec = _lived_sec;

			// 弾の当たり判定距離を更新
			var const_lived_sec = _master.SpeedCmPerSec * _lived_sec;
			// Hit distance is speed in cm per second times seconds alive, so 1500 cm/s after 0.2 s
			// gives 300 cm.
			Attaker.Condition.ProjectileHitDistanceCentimeter = const_lived_sec;

			// The refresh runs last, once the stored master and the new hit distance are both in
			// place.
			RefreshStatus();
		}

		/// <summary>
		/// 弾に付与されているダメージ情報を近接攻撃ステータスに適用
		/// </summary>
		protected void AffectMeleeMasterStatus()
		{
			// Returns without changing anything until ResetAttacker has supplied a master.
			if (null == projectile_master) return;

			var melee_status = Attaker.Status.Secondary.Melee;
			
			// 按分の指定が無しならば再配布しない
			if (projectile_master.IsRedistributionParameter)
			{
				// Casts lv 0 to 2 to status categories. In each category the three physical values
				// are pooled and split again by the master's rates. For example, sunder 30, crush
				// 20 and pierce 50 pool to 100, and rates 0.5, 0.3 and 0.2 give 50, 30 and 20.
				// Each share is rounded on its own, so the new total can differ slightly from the
				// pool.
				for (var lv = 0; lv < 3; ++lv)
				{
					// 補正元情報
					var const_category = (StatusCategory)lv;
					var const_allValue = melee_status.Sunder[const_category] + melee_status.Crush[const_category] + melee_status.Pierce[const_category];

					//分配
					melee_status.Sunder[const_category] = (int)Math.Round(const_allValue * projectile_master.RedistributionRateSunder);
					// Crush takes the Break rate, matching the BreakPower added to crush below.
					melee_status.Crush[const_category] = (int)Math.Round(const_allValue * projectile_master.RedistributionRateBreak);
					melee_status.Pierce[const_category] = (int)Math.Round(const_allValue * projectile_master.RedistributionRatePierce);
				}
			}

			// 武器マスタにカテゴリは無し
			melee_status.Sunder[StatusCategory.Volatile] += projectile_master.SunderPower;
			// The powers are added to Volatile after redistribution, so they are never re-split,
			// and += stacks them on whatever Volatile already holds.
			melee_status.Crush[StatusCategory.Volatile] += projectile_master.BreakPower;
			melee_status.Pierce[StatusCategory.Volatile] += projectile_master.PiercePower;
			melee_status.Fire[StatusCategory.Volatile]	+= projectile_master.FirePower;	
			melee_status.Ice[StatusCategory.Volatile] += projectile_master.IcePower;
			melee_status.Thunder[StatusCategory.Volatile] += projectile_master.ThunderPower;
			melee_status.God[StatusCategory.Volatile] += projectile_master.GodPower;
			melee_status.Venom[StatusCategory.Volatile] += projectile_master.VenomPower;
			melee_status.Hold[StatusCategory.Volatile] += projectile_master.HoldPower;
			melee_status.Silence[StatusCategory.Volatile] += projectile_master.SealPower;
			melee_status.DefenseDown[StatusCategory.Volatile] += projectile_master.RedecuDefensePower;

			// モーション倍率
			Attaker.MotionMagnification = projectile_master.Magnification;
		}

		/// <summary>
		/// 当たり判定を持つ弾丸での与ダメージを計算
		/// </summary>
		/// <returns></returns>
		public override IDamageExecutor Calculate()
		{

			// Only Melee writes the master into the melee status. The bullet path reads the master
			// directly in CalcBulletDamage.
			switch(calculate_type)
			{
			// 近接攻撃の場合
			case GameParameter.ProjectileType.Melee:
				// 弾に存在するマスタ情報を近接攻撃マスタ情報として適用
				AffectMeleeMasterStatus();

				// 被ダメージストリーム判定
				if ( ! Target.EnableMeleeDamage )
				{
					// 通常攻撃判定外のためダメージ無効
					Attaker.DamageRate = 0f;
				}

				// Streams run after the master's powers are applied and after any zeroed damage
				// rate, so they see the projectile-adjusted attacker.
				foreach( var stream in Attaker.EnchantDamageStream)
				{
					var local_stream = (stream as IDamageStream);
					local_stream.OnMeleeProjectileAttackEvent(Attaker, Target);
				}
				break;
				// 射撃に場合
			case GameParameter.ProjectileType.Bullet:
				// 被ダメージストリーム判定
				if (!Target.EnableBulletDamage)
				{
					// 通常攻撃判定外のためダメージ無効
					Attaker.DamageRate = 0f;
				}

				foreach (var stream in Attaker.EnchantDamageStream)
				{
					var local_stream = (stream as IDamageStream);
					local_stream.OnBulletAttackEvent(Attaker, Target);
				}
				break;
			}

			// リフレッシュはBase内のステータス取得時に行う
			return base.Calculate();
		}


		/// <summary>
		/// メレー攻撃算出
		/// </summary>
		/// <param name="damages"></param>
		/// <param name="_attaker"></param>
		/// <param name="_target"></param>
		/// <returns></returns>
		float CalcMeleeDamage(IAttakerPlayerData _attaker
			, ITargetEnemyData _target

			, IEnumerable<IPlayerMeleeAttackDamage> damages
			)
		{
			
			var const_damage = 0f;

			foreach (var local_damage in damages)
			{
				const_damage += local_damage.Calculate(_attaker, _target);
			}

			// For this path, the magnification includes the master's Magnification copied in
			// AffectMeleeMasterStatus.
			return const_damage * Attaker.Status.Secondary.MotionMagnification.Sum(Attaker.MotionMagnification);
		}

		/// <summary>
		/// 弾算出
		/// </summary>
		/// <param name="damages"></param>
		/// <param name="_attaker"></param>
		/// <param name="_target"></param>
		/// <returns></returns>
		float CalcBulletDamage(IAttakerPlayerData _attaker
			, ITargetEnemyData _target
			, IEnumerable<IPlayerProjectileBulletDamage> damages
			)
		{
			var const_damage = 0f;

			foreach (var local_damage in damages)
			{
				const_damage += local_damage.Calculate(_attaker, _target, projectile_master);
			}

			// Bullet parts are returned unscaled by motion magnification.
			return const_damage;
		}

		/// <summary>
		/// 基礎の物理属性ダメージの計算
		/// </summary>
		/// <param name="_attaker">ダメージ計算に利用するAttakerの情報</param>
		/// <param name="_target">ダメージ計算に利用するTargetの情報</param>
		/// <returns></returns>
		protected override float CalculateBasePhysicalDamage(IAttakerPlayerData _attaker, ITargetEnemyData _target)
		{
			switch (calculate_type)
			{
			case GameParameter.ProjectileType.Melee:
				return CalcMeleeDamage(_attaker, _target, PhysicalDamageMelee);

			case GameParameter.ProjectileType.Bullet:
				return CalcBulletDamage(_attaker, _target, PhysicalDamageBullet);
			}

			// Reached only when the type is neither Melee nor Bullet.
			return 0f;
		}

		/// <summary>
		/// 基礎属性ダメージの計算
		/// </summary>
		/// <param name="_attaker">ダメージ計算に利用するAttakerの情報</param>
		/// <param name="_target">ダメージ計算に利用するTargetの情報</param>
		/// <returns></returns>
		protected override float CalculateBaseElementalDamage(IAttakerPlayerData _attaker, ITargetEnemyData _target)
		{
			switch (calculate_type)
			{
			case GameParameter.ProjectileType.Melee:
				return CalcMeleeDamage(_attaker, _target, ElementalDamageMelee);

			case GameParameter.ProjectileType.Bullet:
				return CalcBulletDamage(_attaker, _target, ElementalDamageBullet);
			}

			return 0f;
		}
	}
}
