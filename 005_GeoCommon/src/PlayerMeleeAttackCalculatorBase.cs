/*
 * Defines the melee calculator contract and a base class that adds up three physical and four
 * elemental per-attribute calculators. Each sum is scaled by the attacker's motion magnification.
 * Enchant damage streams run their melee blade event in the constructor, so they act before any
 * Calculate call. Calculate sets the attacker's damage rate to zero when the target refuses melee
 * damage, then hands the rest to the base calculator.
 */
using System.Collections.Generic;
using System.Linq;


namespace Geo.Common
{
	public interface IPlayerMeleeAttackCalculator : IPlayerAttackCalculator, IBattleDamageCalculator
	{
		void AffectDamageStream();
	}

	public abstract class PlayerMeleeAttackCalculatorBase : PlayerAttackDamageCalculatorBase, IPlayerMeleeAttackCalculator
    {

		/// <summary>
		/// These lists are static and shared by every instance. Each calculator holds only its
		/// resistance id, so one set serves every attack.
		/// </summary>
		private static readonly List<IPlayerMeleeAttackDamage> PhysicalDamage =
			new List<IPlayerMeleeAttackDamage>()
		{
			new PlayerMeleeSunderDamage(),
			new PlayerMeleePierceDamage(),
			new PlayerMeleeCrushDamage(),
		};

		private static readonly List<IPlayerMeleeAttackDamage> ElementalDamage =
			new List<IPlayerMeleeAttackDamage>()
		{
			new PlayerMeleeFireDamage(), 
			new PlayerMeleeIceDamage(), 
			new PlayerMeleeThunderDamage(), 
			new PlayerMeleeGodDamage()
		};

        #region abstract

		protected abstract override IDamageExecutor CreateDamageExecutor(int[] _damages);

		#endregion

		#region public

		public PlayerMeleeAttackCalculatorBase(IAttakerPlayerData _attaker, ITargetEnemyData _target)
			: base(_attaker, _target)
		{
			AffectDamageStream();
		}
        
		/// <summary>
		/// 計算実行
		/// </summary>
		/// <returns>ダメージExecutor</returns>
		public override IDamageExecutor Calculate()
		{
			if(!Target.EnableMeleeDamage)
			{
				// 通常攻撃判定外のためダメージ無効
				Attaker.DamageRate = 0f;
			}

			return base.Calculate();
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
				
		protected override float CalculateBasePhysicalDamage(IAttakerPlayerData _attaker, ITargetEnemyData _target)
		{
			var const_of_base = PhysicalDamage.Sum(_c => _c.Calculate(_attaker, _target));
			// Adds up the three physical parts, then multiplies by the status magnification summed
			// with the attack's own MotionMagnification. For example, parts of 40, 30 and 0 give
			// 70 before scaling.
			return const_of_base * Attaker.Status.Secondary.MotionMagnification.Sum(Attaker.MotionMagnification);
		}
        
		/// <summary>
		/// 基礎属性ダメージの計算
		/// </summary>
		protected override float CalculateBaseElementalDamage(IAttakerPlayerData _attaker, ITargetEnemyData _target)
		{
			var const_of_elemental = ElementalDamage.Sum(_c => _c.Calculate(_attaker, _target));
			return const_of_elemental * Attaker.Status.Secondary.MotionMagnification.Sum(Attaker.MotionMagnification);
		}
	
		#endregion
    }
}
