/*
 * Gives byte result codes for requests, numbered from Success 0 in declaration order up to
 * Accepted 31.
 */
using System;

namespace Geo.Common.GameParameter
{
	public enum RequestResult : byte
	{
		Success,			//	0
		Fail,				//	1
		DbCrowded,			//	2
		ServerFull,			//	3
		AuthFail,			//	4
		OverPlayerCount,	//	5
		NgWordError,		//	6
		SpaceWordError,		//	7
		DuplicateNameError,	//	8
		BeforeLogin,		//	9
		NoData,             //  10
		/// <summary>
		/// Stays in place though obsolete; removing it would renumber every later member, starting
		/// with DualEntry at 12.
		/// </summary>
		[Obsolete("廃止しました")]
		CreateInstanceFailure,//11

		DualEntry,//	12
		NoFields,//	13
		NoPlayers,// 14
		OverlapLogin,// 15
		UnjustParameter,//	16
		/// <summary>
		/// Kept for the same reason, it holds 17 so that InvalidParameter stays 18.
		/// </summary>
		[Obsolete("廃止しました")]
		DuplicatePlayer,// 17
		InvalidParameter,//	18
		InventoryFull,//	19	アイテム所持数超過
		NotEnoughMoney,//	20	お金足りない
		ItemIsNotSell,//	21	売れないアイテム
		OverLimitsOfMoney,//	22	お金上限
		EquipedItemIsNotOperation,//	23	装備中のアイテムの操作
		NotEnoughMissionPoint,//	24	ミッションポイントが足りない
		HasNoMissionCapability,//	25	ミッションポイントの武装に不備がある
		MissonIsAlreadyStart,//	26	既にミッション開始してる
		HasNoMissionCapabilityGunsBroken,//	27	パーツの耐久値チェック結果、ミッションだめ
        /// <summary>
        /// ProhibitArea through Accepted have no number comments; they count on from 27 as 28 to
        /// 31.
        /// </summary>
        ProhibitArea,
        FailedToGetFieldSetData,
        FailedToCreateField,
        Accepted,
        // The same values under the names the client uses.
        SUCESS = Success,
        SUCCESS = Success,
        NAME_NG = NgWordError,
        NAME_SPACE = SpaceWordError,
        NAME_DUPLICATE = DuplicateNameError,
        RETAINABLE_PLAYER_NUM_OVER = OverPlayerCount,
        FAILED_BAG_INVENTORY_FULL = InventoryFull,
        NotEnoughMPError = NotEnoughMissionPoint,
        NotHaveMissionCapability = HasNoMissionCapability,
        NotHaveMissionGun = HasNoMissionCapabilityGunsBroken,
        HasReceivingMission = MissonIsAlreadyStart,
        /// <summary>
        /// This is a second alias of InventoryFull 19, beside FAILED_BAG_INVENTORY_FULL, so both
        /// names map to the same code.
        /// </summary>
        ExceededMaxOwnableCount = InventoryFull,
        NotPermission = AuthFail,
        OverAccessLoginServerCount = ServerFull,
	}
}
