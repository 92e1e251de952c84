namespace Geo.Common.GameParameter
{
	public enum ScriptType : int
	{
		None,

		// ステータスアップ系
		CurrentHp,
		/// <summary>
		/// The members up to Stun are implicit: CurrentHp is 1 and Stun is 12.
		/// </summary>
		CurrentOp,
		CurrentStamina,
		AutoHealHp,
		AutoHealOp,
		AutoHealStamina,

		// 汚染系
		Venom,
		DeadlyVenom,
		Leak,
		FatalLeak,
		Jamming,
		Stun,
        /// <summary>
        /// Hate is 13, and BurstLevel to BurstLifeTime are 14 to 16.
        /// </summary>
        Hate,		// ヘイト値

        // カルビ系
        BurstLevel,
        BurstPoint,
        BurstLifeTime,
        
        // パラメーター系
		BasePower,
		/// <summary>
		/// BasePower is 17 and BaseLuck is 22.
		/// </summary>
		BaseMind,
		BaseTechnique,
		BaseVitality,
		BaseIntelligence,
		BaseLuck,

		// 攻撃力系
		MeleePower,
		/// <summary>
		/// MeleePower is 23 and CriticalRate is 26.
		/// </summary>
		GunsPower,
		EatPower,
		CriticalRate,

		// 近接武器
		MeleeSunder,
		MeleeCrush,
		MeleePierce,

		MeleeFire,
		MeleeIce,
		MeleeThunder,
		MeleeGod,

		MeleeVenom,
		MeleeHold,
		MeleeSilence,
		MeleeDefenceDown,

		// 銃器
		GunsCrush,
		GunsPierce,

		GunsFire,
		GunsIce,
		GunsThunder,
		GunsGod,

		GunsBadStatus,
		GunsHeal,


		// 対物理防御
		BaseDefense,

		// 対属性防御
		FireDefense,
		IceDefense,
		ThunderDefense,
		GodDefense,

		// 汚染耐性
		VenomResistance,           //対汚染
		DeadlyVenomResistance,     //対猛毒
		JammingResistance,         //対麻痺
		StunResistance,            //対気絶
		LeakResistance,            //対特異な汚染
		FatalLeakResistance,       //対極めて致命的な汚染

		// 汚染回復耐性
		VenomResistanceHeal,       //汚染を回復する耐性
		DeadlyVenomResistanceHeal, //猛毒を回復する耐性
		JammingResistanceHeal,     //麻痺を回復する耐性
		StunResistanceHeal,        //気絶を回復する耐性
		LeakResistanceHeal,        //特異な汚染を回復する耐性
		FatalLeakResistanceHeal,   //極めて致命的な汚染を回復する耐性

		// システム
		ItemDropRate,           // アイテムドロップ率
		ExpRate,                // 獲得経験値上昇量
		DeathPenaltyReduceRate, // 死亡ペナルティ軽減効果

		ReceiveDamageRate,                  // 被ダメージ軽減


		// UD系
		SunderDamageRate,               // 斬属性強化
		CrushDamageRate,                // 打属性強化
		PierceDamageRate,               // 刺属性強化
		FireDamageRate,                 // 火属性強化
		IceDamageRate,                  // 氷属性強化
		ThunderDamageRate,              // 雷属性強化
		GodDamageRate,                  // 神属性強化

		// 状態異常対抗
		VenomResistanceDamage,              // 汚染対抗
		/// <summary>
		/// Explicit 79.
		/// </summary>
		DeadlyVenomResistanceDamage = 79,   // 猛毒対抗
		/// <summary>
		/// Explicit 102, the first value no other member has; 80, next after 79, is
		/// FatalLeakResistanceDamage's.
		/// </summary>
		LeakResistanceDamage = 102,              // 特異な汚染対抗
		FatalLeakResistanceDamage = 80,     // 極めて致命的な汚染対抗

		// 対放出系
		HoldResistanceDamage = 75,          // 麻痺対抗
		SilenceResistanceDamage,            // 沈黙対抗
		DefenseDownResistanceDamage,        // 防力低下対抗
		StunResistanceDamage,               // 気絶対抗

		// ライフ関係
		MaxHp = 81,             // HP増減
		MaxOp,                  // OP増減
		MeleeHpDrain,           // 斬撃付加（威力を参照して確率で回復）
		EatHpDrain,             // 捕食付加（威力を参照して確率で回復）

		EatHitHealHp,           // 捕食命中回復
		EatHitHealOp,           // 捕食命中回復
		MeleeHitHealHp,         // 斬撃命中回復
		MeleeHitHealOp,         // 斬撃命中回復

		// スタミナ・オラクル
		OpCost,                 // OP消費の増減の効果

		MeleeOpCost,            // 斬コスト
		GunsOpCost,             // 射コスト
		EvasionOpCost,          // 回避コスト
		SpecificActionOpCost,   // 特定アクションコスト

		StaminaCost,            // スタミナ消費の増減の効果

		MeleeStaminaCost,               // 斬スタ
		GunsStaminaCost,                // 射スタ
		EvasionStaminaCost,             // 回スタ
		SpesificActionStaminaCost,      // 特定アクションスタ
		GuardStaminaCost,               // ガードスタ

		// 攻撃属性
		MeleeElementalAttack,           // 斬属性
		GunsElementalAttack,            // 射属性

		// 射属性
		GunsVenomPower = 106,           // 撃時汚染
		GunsHoldPower,                  // 撃時麻痺
		GunsSilencePower,               // 撃時沈黙
		GunsDefenseDownPower,           // 撃時防力低下

		// 状態異常持続時間減
		VenomLifeTime,                  // 汚染
		DeadlyVenomLifeTime,            // 猛毒
		LeakLifeTime,                  // 特異な汚染
		FatalLeakLifeTime,              // 極めて致命的な汚染
		JammingLifeTime,                // 麻痺
		StunLifeTime,                   // 気絶

		PermanentVenom,             // 汚染永久
		PermanentDeadlyVenom,       // 猛毒永久
		PermanentLeak,             // 特異な汚染永久
		PermanentFatalLeak,         // 極めて致命的な汚染永久
		PermanentJamming,           // 麻痺永久

		// 汚染無効化
		InvincibleVenom,            // 汚染無効
		InvincibleDeadlyVenom,      // 猛毒無効
		InvincibleLeak,            // 特異な汚染無効
		InvincibleFatalLeak,        // 極めて致命的な汚染無効
		InvincibleJamming,          // 麻痺無効
		InvincibleStun,             // 気絶無効

		// 討伐体
		SmaillKller,                // 小型討伐体
		MiddleKiller,               // 中型討伐体
		LargeKiller,                // 大型討伐体
		SuperLargeKiller,           // 超大型討伐体

		// 所作、作業
		MotionMagnification,        // モーション短縮
		EatChargeTime,              // 捕食チャージ短縮
		MeleeChargeTime,            // 斬撃チャージ短縮
		GunsLockon,                 // 射撃ロックオン変更
		AutoAim,                    // オートエイム
		MeleeStaminaLost,           // 特殊な斬スタ減少


		SuperArmor,                 // 怯み無効


		SpecificGunsTime,       // 特定弾の持続時間増加

		AragamiBulletPower, // アラガミの弾威力を増減

		StepLength,		// 回避距離
		MoveSpeed,		// 移動速度

		// よろめき
		LowStaggerInvokeRate, 	// 小よろめき
		MiddleStaggerInvokeRate, // 中よろめき
		HeavyStaggerlinvokeRate, 	// 大よろめき
		UltraHeavyStaggerInvokeRate, // 超大よろめき
		// ジャンプ
		AirJumper,//	エアジャンパー

        SmallAutoGuard,         // 小ガード
        LargeAutoGuard,         // 大ガード
        GuardReduceDamageRate,  // ガード軽減

        EnemyAuditolyLength,    // 敵の聴覚範囲変更
        EnemySightLength,       // 敵の視界範囲変更

        EmptyHealStamina,   // BPぜろから解除

        StepStaminaCost,    // 回避

        // ドロップ
        HealItem,           // 回復アイテム適用時効果増減
        BuffItemLifeTime,   // バフを付与する効果のアイテム使用時効果時間変更


        EnemyEatTimeChange, // 敵の食事時間の増減

        LinkAeidSpeed,      // フレンドリンク速度増減

        // ここから追加変数
        GutsInvokeRate,         // 怯まない確率

        EnemyAngerResistance,   // 激怒閾値増減

        Reward,             // 討伐報酬増減

        FireGradeUp,
        IceGradeUp,
        ThunderGradeUp,
        GodGradeUp,

        EatDamageRate,      // 喰らいダメージ軽減

        MeleeAttackLevelCorrect,
        GunsAttackLevelCorrect,
        ReceiveDamageLevelCorrect,
        // ここまで

        SetTrap = 10000,
        OpenBox = 10001,
        ActivateBuff = 10002,
        OrderTicket = 10003,
        Trap = SetTrap,
	}

}
