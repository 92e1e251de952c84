/// <summary>
/// Binds the melee-attack calculator base to a player attacker and an enemy resistance target;
/// CreateDamageExecutor returns null for any damages array.
/// </summary>
public class PlayerMeleeAttackDamageCalculator : Geo.Common.PlayerMeleeAttackCalculatorBase
{
	public PlayerMeleeAttackDamageCalculator(PlayerAttackStatus _attaker , EnemyResistanceStatus _target) : base(_attaker , _target)
	{}

	protected override Geo.Common.IDamageExecutor CreateDamageExecutor(int[] _damages)
	{
		return null;
	}
}
