/*
 * Computes the HP damage a player attack deals to an enemy. The constructor clones the attacker,
 * sets the target's damage rate and refreshes the attacker's battle status against that target.
 * Calculate asks subclasses for base physical and elemental damage, then applies the elemental
 * bonus, critical, knockdown, general damage rates and a level-difference rate, and rounds,
 * optionally splitting off a bonus hit. Damage efficiency compares this damage with what the same
 * attack does to PunchingBag, a neutral wrapper around the target, and is classified into
 * DamageEfficiencyType.
 */
using System;
using Geo.Common.GameParameter;

namespace Geo.Common
{
    public abstract class PlayerAttackDamageCalculatorBase
        : IPlayerAttackCalculator
    {


        /// <summary>
        /// Wraps a target but reports neutral values: no resistances, level 1, damage rate fixed at
        /// 1, no tumble, defense down or part-break state, while passing through the real body's
        /// base HP, object id and size. Efficiency uses it to get the damage baseline.
        /// </summary>
        public class PunchingBag
            : ITargetEnemyData
        {
            private readonly ITargetEnemyData Body;

            #region ITargetEnemyData メンバー

            public short AngerType
            {
                get
                {
                    return 0;
                }
            }


            public int BaseMaxHp
            {
                get
                {
                    return Body.BaseMaxHp;
                }
            }

            public float DamageRate
            {
                get
                {
                    return 1f;
                }

                // Writes are ignored, so the rate always reads back as 1.
                set
                {
                }
            }
            public bool EnableBulletDamage
            {
                get
                {
                    return true;
                }
            }

            public bool EnableEatingDamage
            {
                get
                {
                    return true;
                }
            }

            public bool EnableMeleeDamage
            {
                get
                {
                    return true;
                }
            }

            public bool IsDefenseDown
            {
                get
                {
                    return false;
                }
            }

            public bool IsTumble
            {
                get
                {
                    return false;
                }
            }

            public int Level
            {
                get
                {
                    return 1;
                }
            }

            public int MaxHp
            {
                get
                {
                    return 1;
                }
            }

            public FieldObjectId ObjectId
            {
                get
                {
                    return Body.ObjectId;
                }
            }

            public Enemy.EnemySize Size
            {
                get
                {
                    return Body.Size;
                }
            }

            #endregion


            #region IBattleEnemyData メンバー

            public bool CanPartsBreak
            {
                get
                {
                    return false;
                }
            }

            public bool IsPartsBroken
            {
                get
                {
                    return false;
                }
            }

            public bool IsNeverPartsBroken
            {
                get
                {
                    return true;
                }
            }

            public int SpeciesId
            {
                get
                {
                    return 0;
                }
            }

            #endregion

            public int GetResistance (EnemyResistanceId id)
            {
                return 0;
            }

            public PunchingBag (ITargetEnemyData _body)
            {
                Body = _body;
            }

        }

        public IAttakerPlayerData Attaker {
            get;
            private set;
        }
        public ITargetEnemyData Target {
            get;
            private set;
        }

        /// <summary>
        /// One-element zero array held in damages until Calculate has run; it is shared by all
        /// instances, so its contents must not be changed.
        /// </summary>
        protected static readonly int[] NoDamage = new int[1];

        /// <summary>
        /// ダメージ？
        /// </summary>
        public int[] damages {
            get;
            protected set;
        }

        /// <summary>
        /// damages is set first so it is never null; RefleshAttacker runs before RefreshStatus
        /// because the status refresh works on the Attaker it assigns, and RefreshStatus reads the
        /// Target set by ResetTarget just before.
        /// </summary>
        public PlayerAttackDamageCalculatorBase (IAttakerPlayerData _attaker, ITargetEnemyData _target = null)
        {
            damages = NoDamage;

            original_attacker = _attaker;

            RefleshAttacker ();

            ResetTarget (_target);
            RefreshStatus ();
        }

        protected abstract float CalculateBasePhysicalDamage (IAttakerPlayerData _attaker, ITargetEnemyData _target);

        protected abstract float CalculateBaseElementalDamage (IAttakerPlayerData _attaker, ITargetEnemyData _target);

        /// <summary>
        /// ! the main work !
        /// </summary>
        public virtual IDamageExecutor Calculate ()
        {
            float Damage = CalculateBasePhysicalDamage (Attaker, Target);

            var elemental_damage = CalculateBaseElementalDamage (Attaker, Target);

            // Efficiency uses the base damages before any bonus, and it runs both base
            // calculations again against a PunchingBag.
            var efficiency = Efficiency (Damage, elemental_damage);

            DamageEfficiencyType = CalculateEfficiencyType (efficiency);

            // ElementDamageRate.Sum is a fraction: e.g. base physical 100, elemental 40 and rate
            // 0.25 give 100 + 40 * 1.25 = 150.
            Damage += elemental_damage * (1.0f + Attaker.Status.Secondary.ElementDamageRate.Sum);

            // Draws a random number, so repeated Calculate calls can differ and IsCritical
            // reflects only the latest one.
            IsCritical = CheckCritical ();

            if (IsCritical)
            {
				Damage *= 1.0f + Attaker.Status.Secondary.CriticalDamageRate.Sum;
            }

            if (Target.IsTumble)
            {
				Damage *= 1.0f + Attaker.Status.Secondary.KnockDownDamageRate.Sum;
            }

			// Melee attacks use the melee level correction and gun projectiles the gun correction,
			// both in hundredths with integer division; other battle types get none. E.g. level 30
			// with MeleeAttackLevelCorrect 250 counts as level 32.
			int attackerLevel = 0;

			if( Attaker.Condition.BattleType == BattleType.Melee
			   || Attaker.Condition.BattleType == BattleType.MeleeProjectile )
			{
				attackerLevel = Attaker.Status.Secondary.MeleeAttackLevelCorrect.Sum / 100;
			}
			else if( Attaker.Condition.BattleType == BattleType.GunProjectile )
			{
				attackerLevel = Attaker.Status.Secondary.GunsAttackLevelCorrect.Sum / 100;
			}
            // Target.DamageRate is 1, or 1.2 when defense is down, as set in ResetTarget.
            Damage *= (1.0f + Attaker.Status.Secondary.DamageRate.Base.Sum)
                * Attaker.DamageRate
                * Target.DamageRate
                * CalcLevelDiffDamageRate ( Attaker.Level + attackerLevel, Target.Level);

            // The debug override replaces the result with one more than the target's max HP; the
            // bonus split below still applies to it.
            if (Attaker.IsDebugFullDamage)
            {
                Damage = Target.MaxHp + 1;
            }

            // A positive bonus rate adds a second hit rounded separately from the same unrounded
            // damage: e.g. 200.4 with rate 0.1 gives {200, 20}.
            if (Attaker.AdditionalDamageBonusRate > 0.0f)
            {
                int bonus_damage = Convert.ToInt32( Damage * Attaker.AdditionalDamageBonusRate );
                damages = new int[] { Convert.ToInt32(Damage), bonus_damage};
            }
            else
            {
                damages = new int[] { Convert.ToInt32(Damage) };
            }

            return CreateDamageExecutor (damages);
        }

        /// <summary>
        /// ダメージ効率計算関数
        /// Efficiencyの引数を省略して、自分が攻撃者、targetが被攻撃者だったら
        /// といったときに使う関数
        /// </summary>
        public float Efficiency ()
        {
            var physical_damage = CalculateBasePhysicalDamage (Attaker, Target);

            var elemental_damage = CalculateBaseElementalDamage (Attaker, Target);

            return Efficiency (physical_damage, elemental_damage);
        }

        /// <summary>
        /// Divides the given base damage by the base damage against a PunchingBag wrapping the
        /// target; e.g. 60 against the target and 120 against the bag give 0.5. A bag damage of 0
        /// makes the float division give infinity or NaN.
        /// </summary>
        public float Efficiency (float _physical_damage, float _elemental_damage)
        {
            var punching_bag = new PunchingBag (Target);

            var original_damage = CalculateBasePhysicalDamage (Attaker, punching_bag) + CalculateBaseElementalDamage (Attaker, punching_bag);

            var damage_now = _physical_damage + _elemental_damage;

            return damage_now / original_damage;
        }

        public virtual EfficiencyType CalculateEfficiencyType (float _efficiency)
        {
            return EfficiencyTypeCalculator.CalcEfficiency (_efficiency);
        }

        /// <summary>
        /// Writes the rate onto the target object itself, resetting to 1 before adding 0.2 for
        /// defense down so repeated calls don't accumulate. A null target is stored without setup,
        /// and Calculate dereferences Target, so one must be set first.
        /// </summary>
        protected void ResetTarget (ITargetEnemyData _target)
        {
            Target = _target;

            if (Target == null)
                return;

            Target.DamageRate = 1.0f;

            if (Target.IsDefenseDown)
            {
                Target.DamageRate += 0.2f;
            }
        }

        IAttakerPlayerData original_attacker;
        /// <summary>
        /// Assigns Attaker from Clone() of the attacker given to the constructor, which stays kept
        /// in original_attacker for later calls.
        /// </summary>
        protected void RefleshAttacker ()
        {
            Attaker = original_attacker.Clone ();
        }

        /// <summary>
        /// Builds a condition from the attacker's own plus the target's part-break state and
        /// species id, then refreshes the battle status with it; with no target only the attacker's
        /// condition is used. Call again after ResetTarget so target-dependent status follows the
        /// new target.
        /// </summary>
        protected void RefreshStatus ()
        {
            VolatileCondition condition = new VolatileCondition(Attaker.Condition);

            if (null != Target)
            {
                condition.IsAttackEnemyNeverPartsBroken = Target.IsNeverPartsBroken;
                condition.IsAttackEnemyPartsBroken = Target.IsPartsBroken;
                condition.CanAttackEnemyPartsBreak = Target.CanPartsBreak;
                condition.EnemySpeciesId = Target.SpeciesId;
            }

            Attaker.Status.Refresh (PlayerStatusSet.RefreshType.Battle, condition, Attaker.Level);
        }

        /// <summary>
        /// CriticalHitRate.Sum is a percentage: e.g. 25 means a roll below 0.25 counts as critical.
        /// </summary>
        public bool CheckCritical ()
        {
            return (float)GeoRandom.Instance.GetRandomDouble () < Attaker.Status.Secondary.CriticalHitRate.Sum * 0.01f;
        }

        protected abstract IDamageExecutor CreateDamageExecutor (int[] _damages);

        public bool IsCritical {
            get;
            private set;
        }

        #region IHasDamageCalculateEfficiency メンバー

        /// <summary>
        /// ダメージ効力型
        /// </summary>
        public EfficiencyType DamageEfficiencyType {
            get;
            private set;
        }

        #endregion

	/// <summary>
	/// Player-side level rate, clamped to [0.01, 2.0]. Examples: diff 5 gives 1 + (25 * 0.213 + 2)
	/// * 0.01 = 1.07325, diff 15 gives 1.49925 and 16 gives 1.51, diff -5 gives 1 - (25 * 0.333 +
	/// 5) * 0.01 = 0.86675, diff -15 gives 0.20075 and -16 gives 0.197.
	/// </summary>
	static float CalcLevelDiffDamageRate( int attakerLevel, int targetLevel )
	{
		int diffLevel = attakerLevel - targetLevel;

		float levelRate = 0;
		if(diffLevel > 15) {
			levelRate = 1.5f + (diffLevel-15) * (1f/100f);
		} else if(diffLevel > 0) {
			levelRate = 1.0f + (diffLevel * diffLevel * 0.213f + 2) * (1f/100f);
		} else if(diffLevel == 0) {
			levelRate = 1;
		} else if(!(diffLevel < -15)) {
			levelRate = 1.0f - (diffLevel * diffLevel * 0.333f + 5) * (1f/100f);
		} else if(diffLevel < -15) {
			levelRate = 0.2f - (( -diffLevel - 15 ) * 0.3f) * (1f/100f);
		}

		// The cap applies only past a difference of 65 (1.5 + 50 * 0.01), and the floor from -79
		// on, where 0.2 - 64 * 0.003 drops below 0.01.
		if( levelRate > 2.0f )
		{
			levelRate = 2.0f;
		}
		else if( levelRate < 0.01f )
		{
			levelRate = 0.01f;

		}
		return levelRate;
	}
}
}
