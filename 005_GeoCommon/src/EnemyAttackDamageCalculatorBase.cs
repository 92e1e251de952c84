/*
 * Computes the HP damage an enemy attack deals to a player. The nested Parameter gathers attacker,
 * attack data and target, and precomputes a target-dependent DamageRate from defense reductions
 * and guard state. Calculate sums physical (sunder, pierce, crush) and elemental (fire, ice,
 * thunder, god) components from static component calculators, then scales the total by DamageRate,
 * the attacker's anger rate and a level-difference rate. The result is rounded to int and handed
 * as a single value to the subclass's CreateDamageExecutor.
 */
using System.Collections.Generic;
using Geo.Common.GameParameter;
using Geo.Common.MasterData;

namespace Geo.Common
{
    public abstract class EnemyAttackDamageCalculatorBase
        : IBattleDamageCalculator
    {
        /// <summary>
        /// Inputs for one calculation; Target stays null if none is given to the constructor and
        /// must be set with ResetTarget before Calculate, which reads Target.Level and
        /// Target.Status.
        /// </summary>
        public class Parameter
        {
            public IAttackerEnemyData Attacker
            {
                get;
                private set;
            }

            public ITargetPlayerData Target
            {
                get;
                private set;
            }

            public IEnemyAttackParameter AttackParameter
            {
                get;
                private set;
            }

            public EnemyAttackDamageRate AttackDamageRate
            {
                get;
                private set;
            }

            public float DamageRate
            {
                get;
                set;
            }

            public float AngerDamageRate
            {
                get;
                private set;
            }


			/// <summary>
			/// Backing field for DamageLevel, which ResetTarget copies from the target.
			/// </summary>
			DamageLevel sttager;
			/// <summary>
			/// ダメージレーベル
			/// </summary>
			public DamageLevel DamageLevel {
				get {
					return sttager;
				}
				internal set {
					sttager = value;
				}
			}

            /// <summary>
            /// Enemy-only rates are computed once here, while everything that depends on the target
            /// is done in ResetTarget, which can be called again for another target.
            /// </summary>
            public Parameter (IAttackerEnemyData _enemy, IEnemyAttackParameter _attackParameter, ITargetPlayerData _target)
            {
                Attacker = _enemy;
                AttackParameter = _attackParameter;

                AttackDamageRate = new EnemyAttackDamageRate (_enemy.Level);
                AngerDamageRate = _enemy.GetAngerDamageRate ();
                
				if (_target != null)
				{
					ResetTarget(_target);
				}
            }

            public void ResetTarget (ITargetPlayerData _target)
            {
                Target = _target;
				DamageLevel = _target.DamageLevel;

				// Starts from 1 plus the summed percent reduction, clamped at zero; e.g. a sum of
				// -30 gives 0.7, and -150 gives 0 rather than a negative rate.
				DamageRate = System.Math.Max( 1 + Target.Status.Secondary.Defense.DamageReduceRate.Sum * 0.01f, 0 );

                // Motion defense effects and then other defense effects are notified of the hit
                // before the guard state is read.
                foreach (var d in Target.GetMotionDefenseEffects ()) {
                   d.OnDamageEvent(Target);
                }

                foreach (var d in Target.GetDefenseEffects ()) {
                   d.OnDamageEvent(Target);
                }

                // Just and Parry guards zero the damage; a normal guard multiplies by 1 plus
                // GuardDamageReduceRate.Sum without the 0.01 scaling used above, so a sum of -0.5
                // halves the rate; any other guard level leaves DamageRate unchanged.
                if ( Target.GuardLevel == GuardLevel.Just)
                {
                    DamageRate *= 0;
                }
                else if ( Target.GuardLevel == GuardLevel.Parry)
                {
                    DamageRate *= 0;
                }
                else if ( Target.GuardLevel == GuardLevel.Normal )
                {
                    DamageRate *= System.Math.Max( 1 + Target.Status.Secondary.Defense.GuardDamageReduceRate.Sum , 0 );
                }
            }
        }


        /// <summary>
        /// Component calculators for the physical damage types, shared by every instance of every
        /// subclass; each returns its share for the given Parameter.
        /// </summary>
        private static readonly List<EnemyAttackDamageBase> PhysicalDamage
                                = new List<EnemyAttackDamageBase>
                                {
                                    new EnemySunderDamage (),
                                    new EnemyPierceDamage (),
                                    new EnemyCrushDamage (),
                                };

        private static readonly List<EnemyAttackDamageBase> ElementalDamage
                                = new List<EnemyAttackDamageBase>
                                {
                                    new EnemyFireDamage (),
                                    new EnemyIceDamage (),
                                    new EnemyThunderDamage (),
                                    new EnemyGodDamage (),
                                };

        public Parameter param {
            get;
            private set;
        }

        public EnemyAttackDamageCalculatorBase (Parameter _param)
        {
            param = _param;
        }

        public IDamageExecutor Calculate ()
        {
			float damage = 0;
			float physicalDamage = 0;
			float elementalDamage = 0;

			foreach ( var d in PhysicalDamage )
			{
				var target = d;

				physicalDamage += (float)target.Calculate(param);
			}

			foreach( var d in ElementalDamage )
			{
				var target = d;

				elementalDamage += (float)target.Calculate (param);
			}

			damage = physicalDamage + elementalDamage;

			// The target's level is raised by ReceiveDamageLevelCorrect.Sum / 100 with integer
			// division, so a correction below 100 has no effect; e.g. target level 20 with
			// correction 250 is treated as level 22.
			damage *= (param.DamageRate 
			          * param.AngerDamageRate
			          * calcLevelDiffDamageRate( param.Attacker.Level, param.Target.Level + param.Target.Status.Secondary.ReceiveDamageLevelCorrect.Sum / 100));
			// Convert.ToInt32 rounds to nearest with ties to even, so 12.5 becomes 12 and 13.5
			// becomes 14, rather than truncating.
			int finalDamage = System.Convert.ToInt32(damage);
			return CreateDamageExecutor (new int[]{finalDamage});
        }

        	/// <summary>
        	/// Maps attacker level minus target level to a multiplier clamped to [0.3, 2.5].
        	/// Examples: diff 0 gives 1, diff 5 gives 1 + (25 * 0.42 + 5) * 0.01 = 1.155, diff 20
        	/// gives 2 + 5 * 0.025 = 2.125, diff -5 gives 1 - (25 * 0.213 + 2) * 0.01 = 0.92675,
        	/// diff -20 gives 0.5 - 5 * 0.01 = 0.45.
        	/// </summary>
        	private static float calcLevelDiffDamageRate( int attakerLevel, int targetLevel )
        	{
	            {
	                // GDD.CSVに記載のないLv差でも計算できるような補正式を作る事ができました。
					int diffLevel = attakerLevel - targetLevel;

                    float levelRate = 0f;

                    // The branches nearly meet at their edges: diff 15 gives 1.995 and 16 gives
                    // 2.025; diff -15 gives 0.50075 and -16 gives 0.49.
                    if (diffLevel > 15)
                    {
                        levelRate = 2 + (diffLevel - 15) * 2.5f * 0.01f;
                    }
                    else if (diffLevel > 0)
                    {
                        levelRate = 1 + (diffLevel * diffLevel * 0.42f + 5) * 0.01f;
                    }
                    else if (diffLevel == 0)
                    {
                        levelRate = 1;
                    }
                    else if (!(diffLevel < -15))
                    {
                        levelRate = 1 - (diffLevel * diffLevel * 0.213f + 2) * 0.01f;
                    }
                    else if (diffLevel < -15)
                    {
                        levelRate = 0.5f  - (-diffLevel - 15) * 0.01f;
                    }

                    // 最高2.5倍
                    if (levelRate > 2.5f)
                    {
                        // Reached only when the difference exceeds 35 levels, since 2 + 20 * 0.025
                        // = 2.5.
                        levelRate = 2.5f;
                    }
                    // 最低0.3倍
                    else if (levelRate < 0.3f)
                    {
                        // The lowest branch reaches 0.3 at a difference of -35 (0.5 - 20 * 0.01),
                        // so larger gaps are held at 0.3.
                        levelRate = 0.3f;
                    }

					return levelRate;
				}
			}

        /// <summary>
        /// Subclasses turn the rounded damage array, one element here, into an executor.
        /// </summary>
        protected abstract IDamageExecutor CreateDamageExecutor (int[] _damages);
    }
}
