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
	/// ACTIONS の表に無い追加アクション. 値は ACTIONS.Max の後ろに続く.
	/// </summary>
	public enum ACTIONSEXTRA
	{
		B1_GENOCIDE_ATTACK = ACTIONS.Max + 1,
	}
}
