/// <summary>
/// Binds the eating-attack calculator base to a player attacker and an enemy resistance target;
/// CreateDamageExecutor returns null for any damages array.
/// </summary>
public class PlayerEatingAttackDamageCalculator : Geo.Common.PlayerEatingAttackCalculatorBase
{
	public PlayerEatingAttackDamageCalculator(PlayerAttackStatus _attaker , EnemyResistanceStatus _target) : base(_attaker , _target)
	{}

	protected override Geo.Common.IDamageExecutor CreateDamageExecutor(int[] _damages)
	{
		return null;
	}
}
