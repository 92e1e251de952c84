/*
 * Computes the ailments of an enemy melee attack by reading the six amounts straight from the
 * attack parameter data, zeroing all of them when the target is guarding. The target may be left
 * out of the constructor, but it must be set through ResetTarget before Calculate, which reads
 * Target.GuardLevel.
 */
using Geo.Common.GameParameter;
using Geo.Common.MasterData;

namespace Geo.Common
{
    public abstract class EnemyMeleeBadStatusAttackCalcuratorBase
        : EnemyBadStatusAttackCalcuratorBase
    {
        private readonly IAttackerEnemyData Attaker;

        private readonly IEnemyAttackParameter AttakParameter;


        public EnemyMeleeBadStatusAttackCalcuratorBase (IAttackerEnemyData _attaker, IEnemyAttackParameter _param, ITargetPlayerData _target = null)
            : base( _target )
        {
            Attaker = _attaker;
            AttakParameter = _param;
        }

        public override IDamageExecutor Calculate ()
        {
            // Multiplying by 1 or 0 before the int cast either keeps a value or removes it; e.g.
            // Venom 12 against any guard becomes 0.
            float multi = 1;
            if(Target.GuardLevel != GuardLevel.None)
                multi = 0;

            return CreateExecutor(
                (int)(AttakParameter.Venom*multi),
                (int)(AttakParameter.DeadlyVenom*multi),
                (int)(AttakParameter.Leak*multi),
                (int)(AttakParameter.FatalLeak*multi),
                (int)(AttakParameter.Jamming*multi),
                (int)(AttakParameter.Stun*multi)
                );
        }

        /// <summary>
        /// ダメージ実行クラスを生成
        /// </summary>
        public override abstract IDamageExecutor CreateExecutor (int venomDamage
                                        , int deadlyVenomDamage
                                        , int leakDamage
                                        , int fatalLeakDamage
                                        , int jamingDamage
                                        , int stunDamage );
    }
}
