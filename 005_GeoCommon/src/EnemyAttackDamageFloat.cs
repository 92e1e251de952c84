using System;


namespace Geo.Common
{
	/// <summary>
	/// 敵攻撃ダメージ基底クラス
	/// </summary>
	abstract class EnemyAttackDamageBase
	{

		/// <summary>
		/// Damage taken by a player from one enemy attack element.
		/// </summary>
		public const double BaseDefense = 1;

		/// <summary>
		/// 防御力算出定数
		/// </summary>
		public const double DefenseParentRate = 2500.0;

		/// <summary>
		/// 攻撃マスタから依存属性を取得
		/// </summary>
		/// <param name="_master"></param>
		/// <returns></returns>
		protected abstract Int32 GetAttackAttribute(MasterData.IEnemyAttackParameter _master);

		/// <summary>
		/// 防御力から依存属性を取得
		/// </summary>
		/// <param name="_defense"></param>
		/// <returns></returns>
		protected abstract Int32 GetDefenseAttribute(DefenseStatus _defense);

		/// <summary>
		/// 敵攻撃のダメージを計算
		/// </summary>
		/// <param name="_param"></param>
		/// <returns></returns>
		public double Calculate(EnemyAttackDamageCalculatorBase.Parameter _param)
		{
			// 防御パラメータから防御の元ステータス属性を取得
			var const_defense_attribute = GetDefenseAttribute(_param.Target.Status.Secondary.Defense);
			
			// 攻撃パラメータから、攻撃の元ステータス属性を取得
			var const_attack_attribute = GetAttackAttribute(_param.AttackParameter);

			// 防御力から減算率をマジックナンバーを利用して算出
			var const_defense_rate = GetDefenseRate(const_defense_attribute);

			// 敵攻撃ダメージ
			var const_attack_parameter = 0d;
			// Example: attack 100, rate 1.6, defense 625 gives rate 0.5, so 80.
			const_attack_parameter = (const_attack_attribute
				* _param.AttackDamageRate.Value
				* const_defense_rate
				);

			// 返却値
			return const_attack_parameter;
		}

		/// <summary>
		/// 防御の割合を取得
		/// </summary>
		/// <param name="_defense_attribute"></param>
		/// <returns></returns>
		static double GetDefenseRate(Int32 _defense_attribute)
		{
			// Defense 2500 reduces damage to zero, and more makes it negative; negative defense
			// gives NaN.
			return 1 - Math.Sqrt(_defense_attribute / DefenseParentRate);
		}
	}

	/// <summary>
	/// 物理系属性被ダメージ計算クラス基底
	/// </summary>
	abstract class EnemyPhysicalDamage : EnemyAttackDamageBase
	{
		/// <summary>
		/// 攻撃パラメータから依存属性を取得
		/// </summary>
		/// <param name="_master"></param>
		/// <returns></returns>
		protected abstract override Int32 GetAttackAttribute(MasterData.IEnemyAttackParameter _master);

		/// <summary>
		/// 被ダメージの切り割合を引く値
		/// 物理は単騎算出
		/// </summary>
		/// <param name="_defense"></param>
		/// <returns></returns>
		protected override Int32 GetDefenseAttribute(DefenseStatus _defense)
		{
			// All three physical kinds check the same physical defense total.
			return _defense.Physical.Sum;
		}
	}

	/// <summary>
	/// 敵の割れ属性攻撃
	/// </summary>
	class EnemySunderDamage : EnemyPhysicalDamage
	{
		protected override Int32 GetAttackAttribute(MasterData.IEnemyAttackParameter _master)
		{
			return _master.Sunder;
		}
	}

	/// <summary>
	/// 敵の貫きダメージ攻撃
	/// </summary>
	class EnemyPierceDamage : EnemyPhysicalDamage
	{
		protected override Int32 GetAttackAttribute(MasterData.IEnemyAttackParameter _master)
		{
			return _master.Pierce;
		}
	}

	/// <summary>
	/// 敵の打ち属性攻撃
	/// </summary>
	class EnemyCrushDamage : EnemyPhysicalDamage
	{
		protected override Int32 GetAttackAttribute(MasterData.IEnemyAttackParameter _master)
		{
			return _master.Crush;
		}
	}

	/// <summary>
	/// 敵の火属性攻撃
	/// </summary>
	class EnemyFireDamage : EnemyAttackDamageBase
	{
		protected override Int32 GetAttackAttribute(MasterData.IEnemyAttackParameter _master)
		{
			return _master.Fire;
		}

		/// <summary>
		/// 防御パラメータから依存先の属性を取得,火属性は単体算出
		/// </summary>
		/// <param name="_defense"></param>
		/// <returns></returns>
		protected override Int32 GetDefenseAttribute(DefenseStatus _defense)
		{
			return _defense.Fire.Sum;
		}
	}

	/// <summary>
	/// 敵の氷属性攻撃
	/// </summary>
	class EnemyIceDamage : EnemyAttackDamageBase
	{

		protected override Int32 GetAttackAttribute(MasterData.IEnemyAttackParameter _master)
		{
			return _master.Ice;
		}

		/// <summary>
		/// 防御パラメータから依存先の属性を取得,氷属性は単体算出
		/// </summary>
		/// <param name="_defense"></param>
		/// <returns></returns>
		protected override Int32 GetDefenseAttribute(DefenseStatus _defense)
		{
			return _defense.Ice.Sum;
		}
	}


	/// <summary>
	/// 敵の雷属性攻撃
	/// </summary>
	class EnemyThunderDamage : EnemyAttackDamageBase
	{
		protected override Int32 GetAttackAttribute(MasterData.IEnemyAttackParameter _master)
		{
			return _master.Thunder;
		}

		/// <summary>
		/// 防御パラメータから依存先の属性を取得,雷属性は単体算出
		/// </summary>
		/// <param name="_defense"></param>
		/// <returns></returns>
		protected override Int32 GetDefenseAttribute(DefenseStatus _defense)
		{
			return _defense.Thunder.Sum;
		}
	}

	/// <summary>
	/// 敵の神属性攻撃
	/// </summary>
	class EnemyGodDamage : EnemyAttackDamageBase
	{
		protected override Int32 GetAttackAttribute(MasterData.IEnemyAttackParameter _master)
		{
			return _master.God;
		}

		/// <summary>
		/// 防御パラメータから依存先の属性を取得,神属性は単体算出
		/// </summary>
		/// <param name="_defense"></param>
		/// <returns></returns>
		protected override Int32 GetDefenseAttribute(DefenseStatus _defense)
		{
			return _defense.God.Sum;
		}
	}
	
}
