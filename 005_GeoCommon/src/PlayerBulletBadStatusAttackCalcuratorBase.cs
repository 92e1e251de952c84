/*
 * Fills the player ailment slots for a gun bullet: gun equipment bonuses for venom, hold, silence
 * and defense down are added first, then the bullet's two master-data ailments scaled by BaseRate
 * plus the gun ailment bonus percent. No target is passed to the base constructor, so the stored
 * target stays null.
 */
using System.Linq;
using Geo.Common.GameParameter;
using Geo.Common.MasterData;
using Geo.Common.Packet;

namespace Geo.Common
{
    public abstract class PlayerBulletBadStatusAttackCalcuratorBase
        : PlayerBadStatusAttackCalcuratorBase
    {
        public override abstract IDamageExecutor CreateDamageExecutor (int _venomDamage, int _holdDamage, int _silenceDamage, int _antibodyDamage, int _stunDamage);

        public PlayerBulletBadStatusAttackCalcuratorBase (IAttakerPlayerData _attacker, IBulletDataMaster _master)
            : base( _attacker )
        {
            var multi = BaseRate + Attacker.Status.Secondary.Gun.BadStatus.Sum * 0.01f;

            // Sum receives the slot's current value, which is 0 here because the array was just
            // allocated.
            BadStatusDamages[0] += Attacker.Status.Secondary.Gun.Venom.Sum (BadStatusDamages[0]);
            BadStatusDamages[1] += Attacker.Status.Secondary.Gun.Hold.Sum (BadStatusDamages[1]);
            BadStatusDamages[2] += Attacker.Status.Secondary.Gun.Silence.Sum (BadStatusDamages[2]);
            BadStatusDamages[3] += Attacker.Status.Secondary.Gun.DefenseDown.Sum (BadStatusDamages[3]);

            // Ailment ids not in BadStatusTypes are skipped, and scaled powers are truncated: e.g.
            // power 30 with multi 0.45 adds 13.
            for( int index=0; index<BadStatusDamages.Length; index++ )
            {
                if( _master.AilmentId1 == ((int)BadStatusTypes[index]) )
                {
                    BadStatusDamages[index] += (int)(_master.AilmentPower1 * multi);
                }

                if( _master.AilmentId2 == ((int)BadStatusTypes[index]) )
                {
                    BadStatusDamages[index] += (int)(_master.AilmentPower2 * multi);
                }
            }
        }
    }
}
