namespace Geo.Common.GameParameter
{
	////////////////////////////////////////////////////////////////
	/// <summary>
	/// 変更不可です
	/// </summary>
	public enum EnemyActionID
	{
		/// <summary>
		/// The values are fixed; the explicit numbers must not change, because stored or sent IDs
		/// depend on them.
		/// </summary>
		INVALID         = -1,

		// 非戦闘中
		ROTATE_NONFIGHT = 0,    // 非戦その場回転
		IDLE_NONFIGHT   = 1,    // 非戦待機
		WALK_NONFIGHT   = 2,    // 非戦歩く
		DASH_NONFIGHT   = 3,    // 非戦走る
		EAT             = 4,    // 非戦食べる
		ENTRY           = 5,    // 登場
		FOUND           = 6,    // 発見
		// 警戒中
		IDLE_CAUTION    = 7,    // 警戒待機
		WALK_CAUTION    = 8,    // 警戒歩く
		DASH_CAUTION    = 9,    // 警戒走る
		EAT_CAUTION     = 10,   // 警戒食べる
		// 戦闘中
		ROTATE_FIGHT    = 11,   // 戦闘その場回転
		IDLE_FIGHT      = 12,   // 戦闘待機
		WALK_FIGHT      = 13,   // 戦闘歩く
		DASH_FIGHT      = 14,   // 戦闘走る
		HILL_CLIMB_A    = 15,   // 戦場登る上
		HILL_LANDING_A  = 16,   // 戦場着地上
		// 索敵できてない状態
		DEATH           = 17,   // 死亡
		LOST            = 18,   // 見失う
		ANGER           = 19,   // 激昂！！
		TUMBLE_A        = 20,   // 転倒前
		TUMBLE_B        = 21,   // 転倒後
		// 被ダメ
		DAMAGE_NORMAL   = 22,   // 被ダメ小
		DAMAGE_RIGHT    = 23,   // 被ダメ右
		DAMAGE_LEFT     = 24,   // 被ダメ左
		DAMAGE_BACK     = 25,   // 被ダメ後
		HOLD            = 26,   // 怯みたて
		FLUSH           = 27,   // 怯み怯み
		FUMBLE         = 28,   // 転倒
		// 各々の攻撃
		ATTACK_01       = 29,
		ATTACK_02       = 30,
		ATTACK_03       = 31,
		ATTACK_04       = 32,
		ATTACK_05       = 33,
		ATTACK_06       = 34,
		ATTACK_07       = 35,
		ATTACK_08       = 36,
		ATTACK_09       = 37,
		ATTACK_10       = 38,
		ATTACK_11       = 39,
		ATTACK_12       = 40,
		ATTACK_13       = 41,
		ATTACK_14       = 42,
		ATTACK_15       = 43,
		ATTACK_16       = 44,
		ATTACK_17       = 45,
		ATTACK_18       = 46,
		ATTACK_19       = 47,
		ATTACK_20       = 48,
		// ここまで
		HILL_CLIMB_B    = 49,   // 戦場登る下
		HILL_LANDING_B  = 50,   // 戦場着地下

		/// <summary>
		/// This is the count of the IDs 0 to 50; it is not an action. Update it if an ID is added.
		/// </summary>
		TOTAL_COUNT     = 51,   // 総数
		// The same values under the names the client uses.
		Invalid = INVALID,
		None = INVALID,
		IDLE = IDLE_NONFIGHT,
		Idle = IDLE_NONFIGHT,
		MOVE = WALK_NONFIGHT,
		CAUTION_IDLE = IDLE_CAUTION,
		CAUTION_MOVE = WALK_CAUTION,
		BATTLE_IDLE = IDLE_FIGHT,
		BATTLE_TURN = ROTATE_FIGHT,
		Rotate = ROTATE_NONFIGHT,
		Rotation = ROTATE_NONFIGHT,
		DIE = DEATH,
		DEAD = DEATH,
		EATING = EAT,
		APPEAR = ENTRY,
		DAMAGE_REACTION = DAMAGE_NORMAL,
		Num = TOTAL_COUNT,
		// The death and entry tasks, the two down (tumble) actions, the idle walk and the dash.
		IdleDead = DEATH,
		SpawnTask = ENTRY,
		DownLeft = TUMBLE_A,
		DownRight = TUMBLE_B,
		IdleMove = WALK_NONFIGHT,
		FrontDash = DASH_FIGHT,
		// No ID above means these: the species' own attacks (the IDs number attacks ATTACK_01 to
		// ATTACK_20 per species), returning, idling as Normal, turning away, stepping back and forth.
		// They are values of the client's own, past TOTAL_COUNT, so isValid refuses them.
		RETURN = 52,
		CAUTION_RETURN = 53,
		ATTACK_CAUTION = 54,
		ATTACK_WEAPON_POINT = 55,
		ATTACK_WEAPON_WIDE = 56,
		ATTACK_COMBO_POINT = 57,
		ATTACK_COMBO_WIDE = 58,
		ATTACK_TAILSWING = 59,
		ATTACK_RUSH = 60,
		ATTACK_THROW = 61,
		ATTACK_CHARGEATTACK = 62,
		ATTACK_CHAIN = 63,
		ATTACK_SWITCHING_CHAIN = 64,
		ATTACK_CONTINUATIONS_CHAIN = 65,
		ATTACK_CONTINUATIONS_CHAIN_SHORT = 66,
		ATTACK_HOWLING = 67,
		ATTACK_SPREADBULLETS = 68,
		ATTACK_SPREADBULLETS_SHORT = 69,
		ATTACK_SWIPEATTACK = 70,
		ATTACK_SWIPEATTACK_SHORT = 71,
		ATTACK_BEAM = 72,
		ATTACK_BARRAGE = 73,
		ATTACK_DIVE = 74,
		ATTACK_DIVINGATTACK = 75,
		ATTACK_DIVING = 76,
		ATTACK_PINPOINTMAGIC = 77,
		ATTACK_PLANTHIGH = 78,
		ATTACK_PLANTLOW = 79,
		ATTACK_PLANTWAIT = 80,
		ATTACK_PLANTBURST = 81,
		ATTACK_PLANTMISS = 82,
		ATTACK_SIMPLE_SHIELD_CRUSH = 83,
		ATTACK_SCRATCH_AND_WEBATTACK = 84,
		ATTACK_WEBATTACK = 85,
		ATTACK_JUMP_ATTACK = 86,
		ATTACK_JUMP_LEAPSTART = 87,
		ATTACK_JUMP_LEAPJUMP = 88,
		ATTACK_JUMP_LEAPEND = 89,
		ATTACK_JUMP_DOUBLELEAPSTART = 90,
		ATTACK_JUMP_DOUBLELEAPJUMP = 91,
		ATTACK_JUMP_DOUBLELEAPEND = 92,
		AttackLHand = 93,
		AttackPlasma = 94,
		AttackRaser = 95,
		AttackRHand = 96,
		AttackRHandDash = 97,
		AttackRLeg = 98,
		AttackShield = 99,
		AttackToTi = 100,
		BloodDrain = 101,
		BloodDrain2 = 102,
		BloodDrain3 = 103,
		Normal = 104,
		Away = 105,
		FrontStep = 106,
		Backward = 107,
		BackStep = 108,
	};
}
