using Geo.Common.MasterData;

namespace Geo.Common
{
    public abstract class PlayerProjectileBadStatusAttackCalculatorBase
        : PlayerBadStatusAttackCalcuratorBase
    {        
        public override abstract IDamageExecutor CreateDamageExecutor (int _venomDamage, int _holdDamage, int _silenceDamage, int _antibodyDamage, int _stunDamage);

        /// <summary>
        /// Only the gun status bonuses apply; the projectile master's ailments are not read.
        /// </summary>
        public PlayerProjectileBadStatusAttackCalculatorBase(IAttakerPlayerData _attacker, IPlayerProjectileDataMaster _master)
            : base( _attacker )
        {
            // multi is worked out but none of the slots below use it.
            var multi = BaseRate + Attacker.Status.Secondary.Gun.BadStatus.Sum * 0.01f;

            BadStatusDamages[0] += Attacker.Status.Secondary.Gun.Venom.Sum (BadStatusDamages[0]);
            BadStatusDamages[1] += Attacker.Status.Secondary.Gun.Hold.Sum (BadStatusDamages[1]);
            BadStatusDamages[2] += Attacker.Status.Secondary.Gun.Silence.Sum (BadStatusDamages[2]);
            BadStatusDamages[3] += Attacker.Status.Secondary.Gun.DefenseDown.Sum (BadStatusDamages[3]);
        }
    }
}
