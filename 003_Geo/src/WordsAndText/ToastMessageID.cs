/*
 * Numbers twenty-four entries 1 to 24 in declared order with none at 0, so default(ToastMessageID)
 * names no member, and inserting or reordering entries changes every later value.
 */
namespace WordsAndText
{
	public enum ToastMessageID
	{
		GetSomething = 1,
		SomeoneIsDead,
		ArmsBroke,
		BagInventoryFull,
		RewardExp,
		RewardMaterial,
		LevelupOwner,
		StatusPointGain,
		SkillPointGain,
		LevelupOther,
		EnemyHatePlayer,
		EnemyPartsBreak,
		NoPassTarget,
		InvokeLinkBurst,
		OrderTargetEnemyKill,
		OrderTargetEnemyAllKill,
		OrderTargetItemGet,
		OrderTargetItemAllGet,
		OrderPlayerVergeOfDeath,
		OrderPlayerRetire,
		OrderMapMoveEnable,
		OrderComplete,
		RecoveryPointGain,
		DeathPenalty
	}
}
