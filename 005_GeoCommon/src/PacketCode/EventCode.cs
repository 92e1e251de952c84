/*
 * Gives each server event a byte code set by hand. The source order is therefore not the numeric
 * order, and the later names are aliases that share an existing code.
 */
using System;
namespace Geo.Common.PacketCode
{
    public enum EventCode : byte
    {
        /// <summary>
        /// Zero is the default of an uninitialised EventCode, so a zeroed byte reads as
        /// PacketCollection.
        /// </summary>
        PacketCollection = 0,

        MoveCollection = 1,

        ChatRearch = 9,

        FieldEntrant = 10,

        FieldExit = 11,

        EnemyPop = 12,

        EnemyPopList = 13,

        EquipChangeAnyone = 18,

        UseItem = 19,

        MoneyData = 26,

        MissionRestTime = 34,

        MissionResult = 35,

        FieldEntrantRenew = 36,

        Move = 100,

        /// <summary>
        /// Obsolete members still hold 101 to 104 and 109, so a new member given one of those
        /// values would become an alias of them; using these names raises a compiler warning.
        /// </summary>
        [Obsolete()]
        PlayersMove = 101,
        [Obsolete()]
        EnemysMove = 102,

        [Obsolete()]
        PlayersMotion = 103,
        [Obsolete()]
        EnemysMotion = 104,

        PlayersDamage = 105,
        EnemysDamage = 106,
        Buff = 107,
        Motion = 108,
        [Obsolete()]
        Damage = 109,
        Dead = 110,
        ChangeOwnMainParameter = 111,
        Recovery = 112,
        LevelUp = 113,
        DropList = 114,
        DashStateRequest = 120,
        /// <summary>
        /// ArmsBreak is 115 even though it follows 120 in the source. A new member added right
        /// after it without a value would take 116 and silently alias GatherPop.
        /// </summary>
        ArmsBreak = 115,

        /// <summary>
        /// GuardSuccess uses the low code 37 among the 1xx codes, which is another reason the list
        /// cannot be read as numeric order.
        /// </summary>
        GuardSuccess = 37,

        GatherPop = 116,

        TrapPop = 122,

        TrapRemove = 123,

        StealthField = 125,

        AOEPop = 126,

        AOERemove = 127,

        EatSuccess = 128,

        ChangeAbyssFactorAnyone = 129,

        AragamiBulletGet = 130,

        BurstBegin = 131,

        PartsBreak = 132,

        News = 133,

        PartyMemberList = 134,

        PartyMemberConditionEvent = 135,

        ApcPop = 136,

        OrderReceiveEvent = 137,

        OrderProgressEvent = 138,

		/// <summary>
		/// Every value must fit the byte base, 0 to 255; LinkAidBlock at 140 is the highest code
		/// used.
		/// </summary>
		LinkAid = 139,

		LinkAidBlock = 140,
		// The same codes under the names the packet factory and the client use.
		ApcPopEvent = ApcPop,
		/// <summary>
		/// Each alias below only names an existing code. Enum.ToString on a shared value may return
		/// either name, and a switch with cases for two names of one value does not compile.
		/// </summary>
		AragamiBulletGetEvent = AragamiBulletGet,
		BuffEvent = Buff,
		BurstBeginEvent = BurstBegin,
		ChangeAbyssFactor_Anyone = ChangeAbyssFactorAnyone,
		ChangeMoney = MoneyData,
		DamageToEnemy = EnemysDamage,
		DamageToPlayer = PlayersDamage,
		DashStateRequestEvent = DashStateRequest,
		EnemyPartsBreak = PartsBreak,
		FieldEntrantOther = FieldEntrantRenew,
		GatherPopEvent = GatherPop,
		LevelUpAnyone = LevelUp,
		MotionEvent = Motion,
		OrderProgress = OrderProgressEvent,
		OrderReceive = OrderReceiveEvent,
		PartyMemberCondition = PartyMemberConditionEvent,
		RecoveryEvent = Recovery,
		StealthFieldEvent = StealthField,
		TrapPopEvent = TrapPop,
		TrapRemoveEvent = TrapRemove,
		Chat_Reach = ChatRearch,
		EquipChange_Anyone = EquipChangeAnyone,
		MoveEventCollection = MoveCollection,
		UseItem_Anyone = UseItem,
		// The same codes under the names the client uses; the number a name ends in is not its
		// value, the code beside it is.
		ApcPop_130 = ApcPop,
		/// <summary>
		/// DashStateRequest_116 resolves to 120, the value of DashStateRequest, while 116 is
		/// GatherPop's code.
		/// </summary>
		DashStateRequest_116 = DashStateRequest,
		DamageToEnemy_101 = EnemysDamage,
		Buff_104 = Buff,
		EnemyPartsBreak_128 = PartsBreak,
		DamageToPlayer_100 = PlayersDamage,
		DropList_110 = DropList,
		Dead_106 = Dead,
		FieldEntrantOther_24 = FieldEntrantRenew,
		LinkAid_133 = LinkAid,
		FieldExit_7 = FieldExit,
		LinkAidBlock_134 = LinkAidBlock,
		UseItemAnyone_16 = UseItem,
		Recovery_108 = Recovery,
		LevelUpAnyone_109 = LevelUp,
		EatEnemySucceed_124 = EatSuccess,
		/// <summary>
		/// RareMaterial_112 resolves to GatherPop, 116; in this enum 112 is Recovery.
		/// </summary>
		RareMaterial_112 = GatherPop,
		EquipChangeAnyone_14 = EquipChangeAnyone,
		TrapPop_118 = TrapPop,
		TrapRemove_119 = TrapRemove,
		StealthField_121 = StealthField,
		AreaOfEffectPop_122 = AOEPop,
		AreaOfEffectRemove_123 = AOERemove,
		ChangeAbyssFactorAnyone_125 = ChangeAbyssFactorAnyone,
		AragamiBulletGet_126 = AragamiBulletGet,
		BurstBegin_127 = BurstBegin,
		MotionEvent_102 = Motion,
		EnemyPop_4 = EnemyPop,
		/// <summary>
		/// MoveEvent_90 and Move share the code 100.
		/// </summary>
		MoveEvent_90 = Move,
		MoveEventCollection_001 = MoveCollection,
		/// <summary>
		/// ChatReach is a third name for 9, beside ChatRearch and Chat_Reach.
		/// </summary>
		ChatReach = ChatRearch,
		NEWS = News,
		ORDER_RECEIVE = OrderReceiveEvent,
		ORDER_PROGRESS = OrderProgressEvent,
	}
}
