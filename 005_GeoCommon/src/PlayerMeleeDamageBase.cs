using System;

namespace Geo.Common
{
	/// <summary>
	/// プレイヤの近接攻撃用ダメージ計算共通項目
	/// </summary>
	public abstract class PlayerMeleeDamageBase : IPlayerMeleeAttackDamage
	{
		/// <summary>
		/// 共通の攻撃力係数
		/// </summary>
		public const float AttackCoefficient = 100;


		/// <summary>
		/// 指定する耐性の種族指定
		/// </summary>
		public readonly EnemyResistanceId ResistanceId;


		/// <summary>
		/// 攻撃パラメータから属性攻撃力パラメータを取得
		/// </summary>
		/// <param name="_melee"></param>
		/// <returns></returns>
		protected abstract int GetElement(PlayerSecondaryStatus.MeleeAttackStatus _melee);
        
		/// <summary>
		/// 攻撃力係数を取得
		/// </summary>
		/// <param name="_attaker"></param>
		/// <returns></returns>
		protected abstract float GetAttackRate(IAttakerPlayerData _attaker);

		/// <summary>
		/// ダメージ係数を取得
		/// </summary>
		/// <param name="_damageRate"></param>
		/// <returns></returns>
		protected abstract float GetDamageRate(PlayerSecondaryStatus
			.AttackDamageRate _damageRate);
		
		/// <param name="resistanceId"></param>
		protected PlayerMeleeDamageBase(EnemyResistanceId resistanceId)
		{
			ResistanceId = resistanceId;
		}

		/// <summary>
		/// 計算式の算出結果
		/// </summary>
		/// <param name="_attaker"></param>
		/// <param name="_target"></param>
		/// <returns></returns>
		public float Calculate(IAttakerPlayerData _attaker, ITargetEnemyData _target)
		{
			// 近接属性値の取得
			var const_melee_element = GetElement(_attaker.Status.Secondary.Melee);

			// Zero or negative element power gives 0 before the resistance is read.
			if (const_melee_element <= 0f)
			{
				return 0;
			}
            
			// 攻撃力係数
			var const_attack_rate = GetAttackRate(_attaker);
			{
				// Physical elements need positive melee attack power; elemental ones always pass,
				// since their rate is 1.
				if (const_attack_rate <= 0f)
				{
					return 0;
				}
			}
            
			// ダメージ係数
			var const_damage_rate = GetDamageRate(_attaker.Status.Secondary.DamageRate);

			// 耐性
			var const_Resistance = _target.GetResistance(ResistanceId);

			//　耐性の減算率
			var const_resistance_rate
				= new EnemyDefenseAttributeDamageRate(const_Resistance);
			
			// 計算式の計算結果
			// 属性値*攻撃力係数*ダメージ係数*耐性補正計算
			var const_attack_damage = const_melee_element	// プレイヤ自身の要素攻撃力
				* const_attack_rate		// 攻撃力係数
				* const_resistance_rate.Defense	// 防御計算軽減率
				* (1 + const_damage_rate)	// ダメージ倍率
				;

			// 返却値は導出されたダメージの係数込み値
			return Convert.ToSingle(const_attack_damage);
		}
	}

	#region 近接物理属性ダメージ

	/// <summary>
	/// 近接物理属性ダメージの共通項目
	/// </summary>
	public abstract class PlayerMeleePhysicalDamageBase : PlayerMeleeDamageBase
	{
		/// <summary>
		/// 物理属性の攻撃は、近接攻撃力のステータスの値×100%にて計算
		/// </summary>
		/// <param name="_attaker"></param>
		/// <returns></returns>
		protected sealed override float GetAttackRate(IAttakerPlayerData _attaker)
		{
			// Example: melee attack power 150 gives 1.5.
			return _attaker.Status.Secondary.MeleeAttackPower.Sum / 100f;
		}

		public PlayerMeleePhysicalDamageBase(EnemyResistanceId resistanceId)
			: base(resistanceId)
		{ }
	}

	/// <summary>
	/// 近接物理属性攻撃：割れダメージ
	/// </summary>
	public class PlayerMeleeSunderDamage : PlayerMeleePhysicalDamageBase
	{
		/// <summary>
		/// 武器のステータスから割れ属性を取得
		/// </summary>
		/// <param name="_melee"></param>
		/// <returns></returns>
		protected override int GetElement(PlayerSecondaryStatus.MeleeAttackStatus _melee)
		{
			return _melee.Sunder.Sum;
		}

		/// <summary>
		/// 攻撃力パラメータから割れ属性係数を取得
		/// </summary>
		/// <param name="_damageRate"></param>
		/// <returns></returns>
		protected override float GetDamageRate(PlayerSecondaryStatus.AttackDamageRate _damageRate)
		{
			// A percent stat; 20 gives an extra 20% through (1 + rate).
			return _damageRate.Sunder.Sum * 0.01f;
		}

		public PlayerMeleeSunderDamage()
			: base(EnemyResistanceId.BladeSunder)
		{
		}
	}

	/// <summary>
	/// 近接物理属性攻撃：貫きダメージ
	/// </summary>
	public class PlayerMeleePierceDamage : PlayerMeleePhysicalDamageBase
	{

		/// <summary>
		/// 武器のステータスから貫き属性を取得
		/// </summary>
		/// <param name="_melee"></param>
		/// <returns></returns>
		protected override int GetElement(PlayerSecondaryStatus.MeleeAttackStatus _melee)
		{
			return _melee.Pierce.Sum;
		}

		/// <summary>
		/// 攻撃力パラメータから貫き属性係数を取得
		/// </summary>
		/// <param name="_damageRate"></param>
		/// <returns></returns>
		protected override float GetDamageRate(PlayerSecondaryStatus.AttackDamageRate _damageRate)
		{
			return _damageRate.Pierce.Sum * 0.01f;
		}

		public PlayerMeleePierceDamage()
			: base(EnemyResistanceId.BladePierce)
		{ }
	}

	/// <summary>
	/// 近接物理属性攻撃：打ダメージ
	/// </summary>
	public class PlayerMeleeCrushDamage : PlayerMeleePhysicalDamageBase
	{

		/// <summary>
		/// 武器のステータスから打ち属性を取得
		/// </summary>
		/// <param name="_melee"></param>
		/// <returns></returns>
		protected override int GetElement(PlayerSecondaryStatus.MeleeAttackStatus _melee)
		{
			return _melee.Crush.Sum;
		}

		/// <summary>
		/// 攻撃力パラメータから打ち属性係数を取得
		/// </summary>
		/// <param name="_damageRate"></param>
		/// <returns></returns>
		protected override float GetDamageRate(PlayerSecondaryStatus.AttackDamageRate _damageRate)
		{
			return _damageRate.Crush.Sum * 0.01f;
		}

		public PlayerMeleeCrushDamage()
			: base(EnemyResistanceId.BladeCrush)
		{ }
	}

	#endregion

	#region 近接属性属性ダメージ

	/// <summary>
	/// 近接属性属性ダメージの共通項目
	/// </summary>
	public abstract class PlayerMeleeElementalDamageBase : PlayerMeleeDamageBase
	{
		/// <summary>
		/// 物理属性の攻撃は、採用しない
		/// </summary>
		/// <param name="_attaker"></param>
		/// <returns></returns>
		protected sealed override float GetAttackRate(IAttakerPlayerData _attaker)
		{
			// Elemental hits ignore melee attack power, so only element power, resistance and
			// damage rate scale them.
			return 1f;
		}

		public PlayerMeleeElementalDamageBase(EnemyResistanceId resistanceId)
			: base(resistanceId)
		{ }
	}

	/// <summary>
	/// 近接属性属性攻撃：火属性ダメージ
	/// </summary>
	public class PlayerMeleeFireDamage : PlayerMeleeElementalDamageBase
	{
		/// <summary>
		/// 武器のステータスから属性を取得
		/// </summary>
		/// <param name="_melee"></param>
		/// <returns></returns>
		protected override int GetElement(PlayerSecondaryStatus.MeleeAttackStatus _melee)
		{
			return _melee.Fire.Sum;
		}

		/// <summary>
		/// 攻撃力パラメータから属性係数を取得
		/// </summary>
		/// <param name="_damageRate"></param>
		/// <returns></returns>
		protected override float GetDamageRate(PlayerSecondaryStatus.AttackDamageRate _damageRate)
		{
			return _damageRate.Fire.Sum * 0.01f;
		}

		public PlayerMeleeFireDamage()
			: base(EnemyResistanceId.Fire)
		{ }
	}

	/// <summary>
	/// 近接属性属性攻撃：氷属性ダメージ
	/// </summary>
	public class PlayerMeleeIceDamage : PlayerMeleeElementalDamageBase
	{
		/// <summary>
		/// 武器のステータスから属性を取得
		/// </summary>
		/// <param name="_melee"></param>
		/// <returns></returns>
		protected override int GetElement(PlayerSecondaryStatus.MeleeAttackStatus _melee)
		{
			return _melee.Ice.Sum;
		}

		/// <summary>
		/// 攻撃力パラメータから属性係数を取得
		/// </summary>
		/// <param name="_damageRate"></param>
		/// <returns></returns>
		protected override float GetDamageRate(PlayerSecondaryStatus.AttackDamageRate _damageRate)
		{
			return _damageRate.Ice.Sum * 0.01f;
		}

		public PlayerMeleeIceDamage()
			: base(EnemyResistanceId.Ice)
		{ }
	}

	/// <summary>
	/// 近接属性属性攻撃：雷属性ダメージ
	/// </summary>
	public class PlayerMeleeThunderDamage : PlayerMeleeElementalDamageBase
	{
		/// <summary>
		/// 武器のステータスから属性を取得
		/// </summary>
		/// <param name="_melee"></param>
		/// <returns></returns>
		protected override int GetElement(PlayerSecondaryStatus.MeleeAttackStatus _melee)
		{
			return _melee.Thunder.Sum;
		}

		/// <summary>
		/// 攻撃力パラメータから属性係数を取得
		/// </summary>
		/// <param name="_damageRate"></param>
		/// <returns></returns>
		protected override float GetDamageRate(PlayerSecondaryStatus.AttackDamageRate _damageRate)
		{
			return _damageRate.Thunder.Sum * 0.01f;
		}

		public PlayerMeleeThunderDamage()
			: base(EnemyResistanceId.Thunder)
		{ }
	}

	/// <summary>
	/// 近接属性属性攻撃：神属性ダメージ
	/// </summary>
	public class PlayerMeleeGodDamage : PlayerMeleeElementalDamageBase
	{
		/// <summary>
		/// 武器のステータスから属性を取得
		/// </summary>
		/// <param name="_melee"></param>
		/// <returns></returns>
		protected override int GetElement(PlayerSecondaryStatus.MeleeAttackStatus _melee)
		{
			return _melee.God.Sum;
		}

		/// <summary>
		/// 攻撃力パラメータから属性係数を取得
		/// </summary>
		/// <param name="_damageRate"></param>
		/// <returns></returns>
		protected override float GetDamageRate(PlayerSecondaryStatus.AttackDamageRate _damageRate)
		{
			return _damageRate.God.Sum * 0.01f;
		}

		public PlayerMeleeGodDamage()
			: base(EnemyResistanceId.God)
		{ }
	}

	#endregion


}
