/*
 * Sets the player melee ailment slots from the attacker's melee ailment stats, each scaled by
 * BaseRate times the motion magnification and truncated. Slots are assigned rather than added to,
 * and the stun slot is always 0.
 */
using System.Linq;
using Geo.Common.GameParameter;
using Geo.Common.MasterData;
using Geo.Common.Packet;

namespace Geo.Common
{
    public abstract class PlayerMeleeBadStatusAttackCalcuratorBase
        : PlayerBadStatusAttackCalcuratorBase
    {
        public override abstract IDamageExecutor CreateDamageExecutor (int _venomDamage, int _holdDamage, int _silenceDamage, int _antibodyDamage, int _stunDamage);

        public PlayerMeleeBadStatusAttackCalcuratorBase (IAttakerPlayerData _attaker, ITargetEnemyData _target)
            : base( _attaker, _target )
        {
            // The motion magnification is multiplied with BaseRate.
            var multi = BaseRate * _attaker.Status.Secondary.MotionMagnification.Sum (_attaker.MotionMagnification);

            // E.g. Melee.Venom 40 with multi 0.6 gives (int)(40 * 0.6) = 24.
            BadStatusDamages[0] = (int)(Attacker.Status.Secondary.Melee.Venom.Sum * multi);
            BadStatusDamages[1] = (int)(Attacker.Status.Secondary.Melee.Hold.Sum * multi);
            BadStatusDamages[2] = (int)(Attacker.Status.Secondary.Melee.Silence.Sum * multi);
            BadStatusDamages[3] = (int)(Attacker.Status.Secondary.Melee.DefenseDown.Sum * multi);
            BadStatusDamages[4] = (int)(0.0f * multi);

            ResetTarget (_target);
        }
    }
}
