/*
 * Turns a player's base stats into derived status values. Most of them follow one pattern: a base
 * constant plus the stat times a per-stat rate, where each total method adds its CalcIncrease
 * counterpart to the base. Integer results truncate the product toward zero, so small stats can
 * add nothing at all. Max stamina, burst and debuff resistance return their base constants
 * unchanged, and the two cost methods divide the player level by five. The class holds no state,
 * so the methods can be called in any order.
 */
namespace Geo.Common.Player
{
	public static class StatusCalculator
	{
		// パワーに対するクリティカルヒット率増加値
		public const float LuckRatio = 0.05f;
		// 幸運に対するドロップ率増加値
		public const float DropRatePerLuck = 0.005f;
		
		public const int MaxHitPointBase = 100;				// HPの基礎値
		public const int MaxOraclePointBase = 100;			// OPの基礎値
		public const int MaxStaminaBase = 10000;			// スタミナの基礎値
		
		public const int HealHitPointBase = 1;				// HP回復の基礎値
		public const int HealOraclePointBase = 1;			// OP回復の基礎値
		public const int HealStaminaBase = 100;				// スタミナ回復の基礎値

		public const int BurstPointBase = 1000;				// バーストポイント増加の基礎値
		public const int BurstPointMax = 1500;				// バーストポイント増加の最大値
		
		public const int ReduceBurstPointDecreaseBase = 0;		// バースト減少軽減の基礎値
		public const int ReduceBurstPointDecreaseMax = 20;		// バースト減少軽減の最大値
		
		public const int MeleeAttackBase = 100;				// 近接攻撃力の基礎値
		public const int GunAttackBase = 100;				// 遠隔攻撃力の基礎値
		public const int EatAttackBase = 100;				// 喰攻撃力の基礎値
		
		public const int CriticalHitRateBase = 0;			// クリティカルヒット率の基礎値
		
		public const int MaxBuffResistanceBase = 100;		// バフ抵抗力の基礎値
		public const int HealBuffResistanceBase = 1;		// バフ抵抗力回復の基礎値
		
		// HP最大値増加率（体力重視）
		public const float MaxHitPointPerVitality = 1.0f;

		// OP最大値増加率（精神重視）
		public const float MaxOraclePointPerMind = 0.5f;

		// HP回復量増加率（体力重視）
		public const float HealHitPointPerVitality = 0.1f;

		// OP回復量増加率（精神重視）
		public const float HealOraclePointPerMind = 0.05f;

		// スタミナ回復量増加率（体力重視）
		public const float HealStaminaPerVitality = 3.0f;
		
		// バフ抵抗力回復量増加率（体力重視）
		public const float HealBuffResistancePerVitality = 0.2f;
		
		// 近接攻撃力増加率（力重視）
		public const float MeleeAttackPerPower = 1.0f;

		// 遠隔攻撃力増加率（技重視）
		public const float GunAttackPerTechnique = 1.0f;
		
		// 喰攻撃力増加率（精神重視）
		public const float EatAttackPerMind = 3.0f;

		// クリティカルヒット率増加率（運重視）
		public const float CriticalHitRatePerLuck = 0.05f;

		/// <summary>ハンターズの維持レベル 数値変化基準値. </summary>
		private const short PREDATOR_UNITS_COST_UP_LEVEL_VALUE = 5;
		/// <summary>オフィスの設計レベル 数値変化基準値. </summary>
		private const short UPGRADES_COST_UP_LEVEL_VALUE = 5;

		/// <summary>最大HPの算出.</summary>
		public static int CalcMaxHp(int _vitality)
		{
			// Example: vitality 37 adds 37 * 1.0 = 37, so max HP is 137.
			return (MaxHitPointBase + CalcIncreaseMaxHp(_vitality));
		}
		/// <summary>最大HPの増加値算出.</summary>
		public static int CalcIncreaseMaxHp(int _vitality)
		{
			return (int)(_vitality * MaxHitPointPerVitality);
		}


		/// <summary>最大OPの算出.</summary>
		public static int CalcMaxOp(int _mind)
		{
			return (MaxOraclePointBase + CalcIncreaseMaxOp(_mind));
		}
		/// <summary>最大OP値の増加値算出.</summary>
		public static int CalcIncreaseMaxOp(int _mind)
		{
			// Truncated: mind 3 gives 3 * 0.5 = 1.5, which becomes 1, so max OP is 101.
			return (int)(_mind * MaxOraclePointPerMind);
		}

		/// <summary>最大スタミナの算出.</summary>
		public static int CalcMaxStamina()
		{
			return MaxStaminaBase;
		}

		/// <summary>HP回復量の算出.</summary>
		public static int CalcHpRecovery(int _vitality)
		{
			return (HealHitPointBase + CalcIncreaseHealHp(_vitality));
		}
		/// <summary>HP回復量の増加値算出.</summary>
		public static int CalcIncreaseHealHp(int _vitality)
		{
			// Vitality below 10 adds nothing; vitality 25 gives 2.5, truncated to 2, so HP
			// recovery is 3.
			return (int)(_vitality * HealHitPointPerVitality);
		}


		/// <summary>OP回復量の算出.</summary>
		public static int CalcOpRecovery(int _mind)
		{
			return (HealOraclePointBase + CalcIncreaseHealOp(_mind));
		}
		/// <summary>OP回復量の増加値算出.</summary>
		public static int CalcIncreaseHealOp(int _mind)
		{
			// Mind under 20 adds nothing; mind 30 gives 1.5, truncated to 1, so OP recovery is 2.
			return (int)(_mind * HealOraclePointPerMind);
		}


		/// <summary>スタミナ回復量の算出.</summary>
		public static int CalcStaminaRecovery(int _vitality)
		{
			return (HealStaminaBase + CalcIncreaseHealStamina(_vitality));
		}
		/// <summary>スタミナ回復量の増加値算出.</summary>
		public static int CalcIncreaseHealStamina(int _vitality)
		{
			// Vitality 10 gives 10 * 3.0 = 30, so stamina recovery is 130.
			return (int)(_vitality * HealStaminaPerVitality);
		}


		/// <summary>バースト値の算出.</summary>
		public static int CalcBurst()
		{
			return BurstPointBase;
		}

		/// <summary>近接攻撃力の算出.</summary>
		public static int CalcMeleePower(int _power)
		{
			return (MeleeAttackBase + CalcIncreaseMeleePower(_power));
		}
		/// <summary>近接攻撃力の増加値算出.</summary>
		public static int CalcIncreaseMeleePower(int _power)
		{
			return (int)(_power * MeleeAttackPerPower);
		}


		/// <summary>遠隔攻撃力の算出.</summary>
		public static int CalcGunPower(int _technique)
		{
			return (GunAttackBase + CalcIncreaseGunPower(_technique));
		}
		/// <summary>遠隔攻撃力の増加値算出.</summary>
		public static int CalcIncreaseGunPower(int _technique)
		{
			return (int)(_technique * GunAttackPerTechnique);
		}


		/// <summary>喰攻撃力の算出.</summary>
		public static int CalcEatPower(int _mind)
		{
			return (EatAttackBase + CalcIncreaseEatPower(_mind));
		}
		/// <summary>喰攻撃力の増加値算出.</summary>
		public static int CalcIncreaseEatPower(int _mind)
		{
			return (int)(_mind * EatAttackPerMind);
		}


		/// <summary>クリティカルヒット率の算出.</summary>
		public static float CalcCriticalRate(int _luck)
		{
			// Returns a float with no truncation: luck 10 gives 0 + 10 * 0.05 = 0.5.
			return (CriticalHitRateBase + CalcIncreaseCriticalHitRate(_luck));
		}
		/// <summary>クリティカルヒット率の増加値算出.</summary>
		public static float CalcIncreaseCriticalHitRate(int _luck)
		{
			return (_luck * CriticalHitRatePerLuck);
		}


		/// <summary>バフ抵抗力の算出.</summary>
		public static int CalcDebuffResistance()
		{
			return MaxBuffResistanceBase;
		}

		/// <summary>バフ抵抗力回復量の算出.</summary>
		public static int CalcDebuffResistanceRecovery(int _vitality)
		{
			return (HealBuffResistanceBase + CalcIncreaseHealBuffResistance(_vitality));
		}
		/// <summary>バフ抵抗力回復量の増加値算出.</summary>
		public static int CalcIncreaseHealBuffResistance(int _vitality)
		{
			// Vitality 12 gives 2.4, truncated to 2, so debuff resistance recovery is 3.
			return (int)(_vitality * HealBuffResistancePerVitality);
		}


		/// <summary>アイテムドロップ率の増加.</summary>
		public static int CalcIncreaseItemDropRate(int _luck)
		{
			// Multiplies by 100 before truncating: luck 3 gives 3 * 0.005 * 100 = 1.5, which
			// becomes 1.
			return (int)((_luck * DropRatePerLuck) * 100);
		}


		/// <summary>経験値ドロップ率の増加.</summary>
		public static int CalcIncreaseExpRate(int _luck)
		{
			// The 0.05 rate is written inline here; luck 3 gives 3 * 0.05 * 100 = 15.
			return (int)((_luck * 0.05f) * 100);
		}


		/// <summary>デスペナ軽減率の増加.</summary>
		public static int CalcIncreaseDeathPenaltyReduceRate(int _luck)
		{
			// Same formula as CalcIncreaseExpRate, so the two rates match for any given luck.
			return (int)((_luck * 0.05f) * 100);
		}

		/// <summary>ハンターズの維持費算出.</summary>
		public static int CalcMaxPredatorUnitsCost(short _player_level)
		{
			// Integer division truncates toward zero: level 14 gives 14 / 5 = 2, and levels 0
			// through 4 give 0.
			return _player_level / PREDATOR_UNITS_COST_UP_LEVEL_VALUE;
		}

		/// <summary>オフィスの設計費算出.</summary>
		public static int CalcMaxUpgradesCost(short _player_level)
		{
			// Uses the same step of five levels, so while both divisors are 5 this returns the
			// same value as CalcMaxPredatorUnitsCost for any level.
			return _player_level / UPGRADES_COST_UP_LEVEL_VALUE;
		}
	}
}
