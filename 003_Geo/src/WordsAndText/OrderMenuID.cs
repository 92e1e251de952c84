/*
 * Assigns fixed integer values to named entries in bands by prefix: Common from 1, Receive from
 * 1001, Result from 2001, SubMenu from 3001 and MessageBox from 10001. Within a band, only the
 * first member has an explicit value, and each later member counts up by one.
 */
namespace WordsAndText
{
	public enum OrderMenuID
	{
		CommonTargetNum = 1,
		CommonTargetSignAndKill,
		CommonLevelLimitNone,
		CommonMinute,
		CommonCloseButtonText,
		/// <summary>
		/// Difficulty entries take 101 to 106, and this explicit value keeps them clear of the five
		/// Common entries at 1 to 5.
		/// </summary>
		CommonDifficultySelect1 = 101,
		CommonDifficultySelect2,
		CommonDifficultySelect3,
		CommonDifficultySelect4,
		CommonDifficultySelect5,
		CommonDifficultySelect6,
		/// <summary>
		/// The explicit 111 leaves 107 to 110 unused after the six difficulty entries.
		/// </summary>
		CommonOrderTypeAragami = 111,
		ReceiveTitleSelect = 1001,
		ReceiveTitleTeam,
		ReceiveReceiveSuccess,
		ReceiveOrderCancel,
		ReceiveOrderCancelSuccess,
		ReceiveSelectQuickMatching,
		ReceiveSelectParty,
		ReceiveQuickMatchingSuccessLeader,
		ReceiveQuickMatchingSuccessGuest,
		ReceiveDifficultyTitle,
		ReceiveOrderType,
		ReceiveOrderLimit,
		ReceiveLevelLimit,
		ReceiveTarget,
		ReceiveBaseInfo,
		ReceiveRewardInfo,
		ReceiveOrderReward,
		ReceiveSubTarget,
		ReceiveSubTargetReward,
		ReceiveOrderCancelButtonText,
		ReceiveInfoTeamTitle,
		ReceiveInfoTeamTeamNo,
		ReceiveListTitle,
		ReceiveRemainLongTime,
		ReceiveRemainShortTimeHour,
		ReceiveRemainShortTimeMinute,
		/// <summary>
		/// Implicitly 1027; a member inserted earlier in the band would shift this value and every
		/// one after it by one.
		/// </summary>
		ReceiveReceiveBannerInfoNavi,
		/// <summary>
		/// Tutorial entries come in pairs at 1901, 1911 and 1921, with each second entry one
		/// higher.
		/// </summary>
		ReceiveTutorial_01_01 = 1901,
		ReceiveTutorial_01_02,
		ReceiveTutorial_02_01 = 1911,
		ReceiveTutorial_02_02,
		ReceiveTutorial_03_01 = 1921,
		ReceiveTutorial_03_02,
		ResultTimeLimit = 2001,
		ResultGet,
		ResultButtonNext,
		ResultAllSell,
		ResultClearReawerdText,
		ResultThisTimeTeamMember,
		ResultOrderAddReawerd,
		ResultSubTargetClearBonus,
		ResultNotDeadBonus,
		ResultEventBonus,
		ResultFriendRequest,
		ResultSellTitle,
		ResultSellTotalLabel,
		ResultSellButton,
		ResultSellNullItemName,
		ResultSellNullItemNum,
		SubMenuOrder = 3001,
		SubMenuSideMenuInfo,
		SubMenuSideMenuQuickMatching,
		SubMenuSideMenuOrderHistory,
		SubMenuOrderEnglish,
		SubMenuNotRreceiveOrder,
		SubMenuSubjugationNum,
		SubMenuFieldOpen,
		SubMenuMemberDeadCount,
		SubMenuP,
		SubMenuDifficultyAppoint,
		SubMenuLevelAppoint,
		SubMenuUnderMe,
		SubMenuNearMe,
		SubMenuUpperMe,
		SubMenuTotal,
		SubMenuHistoryReceiveEnter,
		MessageBoxDenyOrderRequest = 10001,
		MessageBoxNotReadyMember,
		MessageBoxAlreadyOrder,
		MessageBoxReadySelect,
		MessageBoxReadyCancelSelect,
		MessageBoxReadySuccess,
		MessageBoxReadyCancelSuccess,
		MessageBoxReadyNotOpenTerminal,
		MessageBoxReadyNotOpenMission,
		MessageBoxOrderStateLogout,
		MessageBoxGuestReceive,
		MessageBoxNotFoundParty,
		MessageBoxRerireSelect,
		MessageBoxErrorToTitle,
		MessageBoxReceiveError,
		MessageBoxDeliveryFinish,
		MessageBoxDeliveryNot,
		MessageBoxSellSelect,
		MessageBoxSellSuccess,
		MessageBoxSellFail,
		MessageBoxMaxInventory,
		MessageBoxTicketSuccess,
		MessageBoxTicketHasEffect,
		/// <summary>
		/// MessageBox entries end at 10023, so these two lie above every band.
		/// </summary>
		MessageBoxUnknownError = 99999,
		None = 100000
	}
}
