/*
 * Fills the player ailment slots for a projectile from the same gun equipment bonuses as bullets
 * plus the projectile master's venom, hold, seal and defense-reduction powers, each scaled by
 * BaseRate plus the gun ailment bonus percent. The stun slot stays 0.
 */
using Geo.Common.MasterData;

namespace Geo.Common
{
    public abstract class PlayerProjectileBadStatusAttackCalculatorBase
        : PlayerBadStatusAttackCalcuratorBase
    {        
        public override abstract IDamageExecutor CreateDamageExecutor (int _venomDamage, int _holdDamage, int _silenceDamage, int _antibodyDamage, int _stunDamage);

        /// <summary>
        /// Gun status bonuses come first, and then the projectile's own ailments scaled by multi.
        /// </summary>
        public PlayerProjectileBadStatusAttackCalculatorBase(IAttakerPlayerData _attacker, IPlayerProjectileDataMaster _master)
            : base( _attacker )
        {
            // E.g. BaseRate 0.3 and Gun.BadStatus.Sum 20 give multi 0.5, so VenomPower 25 adds
            // (int)12.5 = 12.
            var multi = BaseRate + Attacker.Status.Secondary.Gun.BadStatus.Sum * 0.01f;

            BadStatusDamages[0] += Attacker.Status.Secondary.Gun.Venom.Sum (BadStatusDamages[0]);
            BadStatusDamages[1] += Attacker.Status.Secondary.Gun.Hold.Sum (BadStatusDamages[1]);
            BadStatusDamages[2] += Attacker.Status.Secondary.Gun.Silence.Sum (BadStatusDamages[2]);
            BadStatusDamages[3] += Attacker.Status.Secondary.Gun.DefenseDown.Sum (BadStatusDamages[3]);

            BadStatusDamages[0] += (int)(_master.VenomPower * multi);
            BadStatusDamages[1] += (int)(_master.HoldPower * multi);
            // SealPower goes into slot 2, the silence slot of BadStatusTypes.
            BadStatusDamages[2] += (int)(_master.SealPower * multi);
            BadStatusDamages[3] += (int)(_master.RedecuDefensePower * multi);
        }
    }
}
