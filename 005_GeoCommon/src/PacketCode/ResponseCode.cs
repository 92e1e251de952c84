using System;

namespace Geo.Common.PacketCode
{
    /// <summary>
    /// Byte-backed response codes; most reuse the request value so a reply matches its request.
    /// </summary>
    public enum ResponseCode : byte
    {
        Admin = 1,

        AuthBNID = 2,

        Login = 3,

        Logout = 4,

        CreatePlayer = 5,

        RetainPlayer = 6,

        RetainPlayerAll = 7,

        DeleteOwnPlayer = 8,

        FieldEntrant = 10,

        InventoryList = 16,

        EquipList = 17,

        EquipChange = 18,

        UseItem = 19,

        DisposeItem = 20,

        ShopItemBuy = 21,

        ShopItemSell = 22,

        OwnPlayerStatus = 23,

        /// <summary>
        /// Spelling differs from the request member, but the value 24 is what pairs them.
        /// </summary>
        ApplyBaseparameter = 24,

        InventoryItemMove = 25,

        MoneyData = 26,

        ArmsGradeUp = 28,

        ArmsCraft = 29,

        /// <summary>
        /// Listed out of numeric order; the value, not the position, is the wire code.
        /// </summary>
        ArmsDismantle = 31,

        ArmsAttributeEnhance = 30,

        [Obsolete]
        ArmsRepair = 32,

        Recovery = 112,

        /// <summary>
        /// Placed far from its numeric neighbours; still value 27.
        /// </summary>
        MissionReceive = 27,

        MissionProgress = 33,

        MissionReward = 38,

        GatherItem = 117,

        LearnAbyssFactor = 118,

        EquipAbyssFactor = 119,

        ChatSpeech = 9,

        MissionList = 121,

        MissionDispose = 124,

        FieldExit = 125,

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
		/// <summary>
		/// Declared before 142 but numbered 143, after ApplyStoreProduct.
		/// </summary>
		LinkAidBlock = 143,
		ApplyStoreProduct = 142,
		Xigncode = 144,
		/// <summary>
		/// Value 34 placed at the end; it still pairs with the request of the same number.
		/// </summary>
		AvaterSkillInstall = 34,

		MissionRetire = 145,
		// The same codes under the names the packet factory and the client use.
		ApplyBaseParameter = ApplyBaseparameter,
		LookUp = LookUpEntity,
		AvatarSkillInstall = AvaterSkillInstall,
		// No response code above means a login check or a logging-server change, and no request
		// waits for them: values of the client's own.
		LoginCheck = 146,
		LoggingServerChange = 147,
	}

}
