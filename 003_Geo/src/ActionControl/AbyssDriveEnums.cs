namespace ActionControl
{
	/// <summary>
	/// アクションの場所
	/// </summary>
	public enum ACTION_LOCATION
	{
		Grounded,		//地上
		Aerial,			//空中
		Both,			//両方
	}

	/// <summary>
	/// アビスドライブの基本アクション
	/// </summary>
	public enum AbyssDriveBaseActions
	{
		Invalid = 0,
		Attack,
		HeavyAttack,
		StepAttack,
		StepHeavyAttack,
		AerialAttack,
		AerialHeavyAttack,
		ChargeCrush,
		BladeUnique,
		BothAttacks,
		BothAerialAttacks,
		BothStepAttacks,
	}

	/// <summary>
	/// アビスドライブの入力種別
	/// </summary>
	public enum AbyssDriveInputType
	{
		AbyssDriveInputType_None = 0,	//入力受付の延長なし
	}

	/// <summary>
	/// ACTIONS のアクションの別名. B1_GENOCIDE_ATTACK は追撃の通知 (ACTIONS.ACTION_PURSUIT) で、
	/// 受けた側は送られたコンボ数まで再生する.
	/// </summary>
	public enum ACTIONSEXTRA
	{
		B1_GENOCIDE_ATTACK = ACTIONS.ACTION_PURSUIT,
	}
}
