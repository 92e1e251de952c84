/*
 * Defines an effect keyed by an effect type that reacts to motion events and to melee blade hits
 * on an enemy.
 */
namespace Geo.Server.MasterData
{
	public interface IAbyssFactorEffect
	{
		AbyssFactorEffect.EffectType Id { get; }
		void OnMotionEvent(Geo.Common.Battle.IDamageStreamMotionEffectable _target);
		void OnMeleeBladeAttackEvent(Geo.Common.IAttakerPlayerData _attaker, Geo.Common.ITargetEnemyData _target);
	}
}
