/*
 * Gives each client request a byte code by hand, with a few aliases that reuse existing codes. The
 * values fit the 0 to 255 range of the byte base, and SendLog and START_OPERATION take 254 and
 * 255, the top two values.
 */
using System;

namespace Geo.Common.PacketCode
{
    /// <summary>
    /// リクエストコードは、サーバ側でswitch文を使用して、処理を振り分けます。
    /// </summary>
    public enum RequestCode : byte
    {
        /// <summary>
        /// No member is 0, so default(RequestCode) matches no named request and falls through a
        /// switch on this enum.
        /// </summary>
        Admin = 1,

        AuthBNID = 2,

        Login = 3,

        Logout = 4,

        CreatePlayer = 5,

        RetainPlayer = 6,

        RetainPlayerAll = 7,

        DeleteOwnPlayer = 8,

        ChatSpeech = 9,

        FieldEntrant = 10,

        InventoryList = 16,

        EquipList = 17,

        EquipChange = 18,

        UseItem = 19,

        DisposeItem = 20,

        ShopItemBuy = 21,

        ShopItemSell = 22,

        OwnPlayerStatus = 23,

        ApplyBaseParameter = 24,

        InventoryItemMove = 25,

        MoneyData = 26,

        MissionReceive = 27,

        ArmsGradeUp = 28,

        ArmsCraft = 29,

        ArmsAttributeEnhance = 30,

        ArmsDismantle = 31,

        /// <summary>
        /// ArmsRepair keeps code 32 while marked obsolete; referring to it raises a compiler
        /// warning.
        /// </summary>
        [Obsolete]
        ArmsRepair = 32,

        MissionProgress = 33,
        AvaterSkillInstall = 34,

        FieldEntrantRenew = 36,

        MissionReward = 38,

        Move = 100,

        Motion = 108,

        Recovery = 112,

        DropList = 114,

        GatherItem = 117,

        LearnAbyssFactor = 118,

        EquipAbyssFactor = 119,

        MissionList = 121,

        MissionDispose = 124,

        FieldExit = 125,

        CollidedFieldObject = 126,

        AragamiBulletShot = 127,

        ShotBullet = 128,

        OtherPlayerInfo = 129,

        Mail = 130,

        Community = 131,

        Party = 132,

        ArmsSkillSelect = 133,

        LookUpEntity = 134,

        MasterServer = 135,

        Order = 136,
		ArmsSkillInstall = 137,
		TransferStoreItem = 138,

		LeaderSkill = 139,

		ExportLog = 140,

		LoginBonus = 141,

		ApplyStoreProduct = 142,

		LinkAidBlock = 143,

		Xigncode = 144,

		MissionRetire = 145,

		/// <summary>
		/// SendLog at 254 leaves only 255 free, and START_OPERATION takes it, so the byte range is
		/// full at the top.
		/// </summary>
		SendLog = 254,
		// The same values under the names the client uses.
		MOVE_STEP = Move,
		/// <summary>
		/// ACTION equals Motion, 108, and MOVE_STEP equals Move, 100, so a switch cannot have
		/// separate cases for a name and its alias.
		/// </summary>
		ACTION = Motion,
		// No request code above means the client's start of an operation, and nothing sends it:
		// a value of the client's own.
		START_OPERATION = 255,
	}

}
