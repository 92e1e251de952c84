/*
 * Computes one damage value for an eating attack from combo count, burst level, the attacker's
 * Mind total and the target's base max HP. The result is then scaled by motion magnification and
 * eat attack power. The constructor runs each enchant damage stream's melee blade event once,
 * before any calculation. Calculate builds the damage array only when the target accepts eating
 * damage, and then passes it to the subclass's executor factory.
 */
using System;


namespace Geo.Common
{
	public abstract class PlayerEatingAttackCalculatorBase : PlayerAttackDamageCalculatorBase
	{
		#region abstract

		protected abstract override IDamageExecutor CreateDamageExecutor(int[] _damages);

		#endregion

		#region public

		public PlayerEatingAttackCalculatorBase(IAttakerPlayerData _attaker, ITargetEnemyData _target)
			: base(_attaker, _target)
		{
			AffectDamageStream();
		}

		public override IDamageExecutor Calculate()
		{
			if (Target.EnableEatingDamage)
			{
				double const_damage = 0.0;

				var const_combo = Attaker.ComboCount / 6.0;
                var const_burst = (1 + Attaker.BurstLevel) / 4.0;

				var const_mind = Attaker.Status.Primary.Mind.Sum / 401.0;

				// Example with 12 combos and burst level 3: the combo term is 2.0 and the burst
				// term is 1.0, so this factor is 2.0 × 1.0 × (0.3 + 0.7) = 2.0.
				var const_damage_of_combo = const_combo * const_burst * (const_burst * 0.3 + 0.7);
                var const_damage_of_mind = Math.Sqrt(const_mind) * 0.9 + const_mind * 0.1;		
				var const_damage_of_target = Math.Sqrt(Target.BaseMaxHp / 2000.0);	

				const_damage = const_damage_of_combo * const_damage_of_mind * const_damage_of_target
					* 87.5 * Attaker.Status.Secondary.MotionMagnification.Sum(Attaker.MotionMagnification) * 25 
					* (Attaker.Status.Secondary.EatAttackPower.Sum * 0.01f);

				damages = new int[] { Convert.ToInt32(const_damage) };
			}
	
			return CreateDamageExecutor(damages);
		}

		/// <summary>
		/// 各属性チェックの影響元のダメージストリームを一枚だけかける
		/// </summary>
		public void AffectDamageStream()
		{
			foreach (var l_stream in Attaker.EnchantDamageStream)
			{
				l_stream.OnMeleeBladeAttackEvent(Attaker, Target);
			}
		}

		#endregion

		#region protected

		protected override float CalculateBaseElementalDamage(IAttakerPlayerData _attaker, ITargetEnemyData _target)
		{
			return 0f;
		}

		protected override float CalculateBasePhysicalDamage(IAttakerPlayerData _attaker, ITargetEnemyData _target)
		{
			return 0f;
		}

		/// <summary>
		/// Ignores the passed efficiency and depends only on whether the target accepts eating
		/// damage.
		/// </summary>
		public override EfficiencyType CalculateEfficiencyType(float _efficiency)
		{
			if (Target.EnableEatingDamage)
			{
				return EfficiencyType.ExtraLarge;
			}
			else
			{
				return EfficiencyType.Small;
			}
		}

		#endregion
	}
}
