using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using ExitGames.Client.Photon;
using Geo.Common.GameParameter;
using Geo.Common.Packet;
using Geo.Common.Packet.Utility;
using Geo.Common.PacketCode;
using Geo.MasterData;
using UnityEngine;
using Xunit;

// Item, equipment, forge, gacha and login-bonus menus, through the classes the menus call.
public class MenusATests
{
	private const int MATERIAL = 1003, POTION = 1001, TRAP = 1002, MONEY = 1005, RARE = 1004;

	// One frame as SysManager runs it; a failing load callback is logged and the loop goes on.
	private static void frames(int _count, Func<bool> _until)
	{
		for (int i = 0; i < _count && !_until(); i++)
		{
			try { Singleton<ResourceManager>.Instance.Update(); } catch (Exception _e) { Debug.LogException(_e); }
			Singleton<Geo.Client.Comm.CommunicationBehaviour>.Instance.Update();
			EngineHost.Frame();
		}
	}

	// The shipped item and craft tables, loaded the way the game start does.
	private static void load_tables()
	{
		EngineHost.Reset();
		ItemMasterDataManager items = Singleton<ItemMasterDataManager>.Instance;
		items.RequestLoadOnGameStart();
		MasterDataManager.armsCraftMasterManager.RequestLoadOnGameStart();
		frames(120, () => items.Find(RARE) != null && MasterDataManager.armsCraftMasterManager.IsLoadEndOnGameStart);
		Assert.NotNull(items.Find(RARE));
	}

	private static InventoryItemParameter item(long _uid, int _master, int _amount)
	{
		return new InventoryItemParameter(_uid, _master, _amount, ItemInventoryType.Garage);
	}

	// The item menu's category and filter windows keep only the items of the chosen kind.
	[Fact]
	public void ItemFilter_KeepsOnlyChosenCategoryAndFilter()
	{
		load_tables();
		InventoryItemParameter[] all = { item(1, MATERIAL, 1), item(2, POTION, 1), item(3, TRAP, 1), item(4, MONEY, 1) };

		Assert.Equal(4, ItemCategoryAndFilterWindow.ConvertCategoryAndFilterParameterArray(all, ItemCategoryAndFilterType.Item, ItemCategoryAndFilterType.All).Length);
		Assert.Equal(new long[] { 2, 3 }, ItemCategoryAndFilterWindow.ConvertCategoryAndFilterParameterArray(all, ItemCategoryAndFilterType.Item, ItemCategoryAndFilterType.Expendables).Select(_p => _p.uniqueID));
		Assert.Equal(new long[] { 4 }, ItemCategoryAndFilterWindow.ConvertCategoryAndFilterParameterArray(all, ItemCategoryAndFilterType.ItemBuy, ItemCategoryAndFilterType.ForTurnMoney).Select(_p => _p.uniqueID));
		Assert.Empty(ItemCategoryAndFilterWindow.ConvertCategoryAndFilterParameterArray(all, ItemCategoryAndFilterType.AllArms, ItemCategoryAndFilterType.All));
		Assert.Equal(ItemCategoryType.Material, ItemCategory.ConvertCategoryType(MATERIAL));
	}

	// The item detail panel is made on a request after one whose prefab failed to load.
	[Fact]
	public void ItemDetail_MadeOnRequestAfterAFailedLoad()
	{
		EngineHost.Reset();
		ItemDetail made = null;
		ItemDetail.CreateObjectAndInstantiateReq((_detail, _id) => made = _detail, 0);
		frames(30, () => false);
		EditorUi.Prefab("Prefabs/ItemDetails", new GameObject("ItemDetails", typeof(ItemDetail)));
		ItemDetail.CreateObjectAndInstantiateReq((_detail, _id) => made = _detail, 0);
		frames(30, () => made != null);
		Assert.NotNull(made);
	}

	// An equipment change asks the server for the slot the item's master data gives.
	[Fact]
	public void EquipChange_SendsSlotAndItemToServer()
	{
		EngineHost.Reset();
		ItemMasterData gun = new ItemMasterData(new Player_EquipData { ItemMasterID = 5100, ItemType = ItemType.Arms, ArmsCategory = ArmsCategory.Guns });
		EquipPartsType slot = EquipDataUtility.GetEquipPartsType(gun);
		Assert.Equal(EquipPartsType.Guns, slot);

		FieldStartTests.connect();
		PhotonPeer.ClearSentOperations();
		Singleton<EquipCommManager>.Instance.EquipChangeReq(slot, 42, _ok => { });
		frames(60, () => PhotonPeer.SentOperations.Count > 0);

		SentOperation sent = PhotonPeer.SentOperations.Single(_o => _o.OperationCode == (byte)RequestCode.EquipChange);
		Dictionary<EquipPartsType, EquipPacket> parts = new EquipChangeReq(sent.Parameters).GetEquipParameter().GetEquipPacketDictionary();
		Assert.Equal(42, parts[EquipPartsType.Guns].ItemUniqueID);
	}

	// A craft recipe is marked short until bag and garage together hold its materials.
	[Fact]
	public void ForgeCraft_RecipeShortOfMaterialUntilStockCovers()
	{
		load_tables();
		MasterDataManager.armsCraftMasterManager.AttachOnGameStart();
		InventoryItemParameter[] recipes = MasterDataManager.armsCraftMasterManager.GetArrayArmsCraftMaster();
		Assert.Equal(500, recipes.Single().craftMaster.Money);

		ArmsCraftManager craft = Singleton<ArmsCraftManager>.Instance;
		typeof(ArmsCraftManager).GetField("array_all_recipe", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(craft, recipes);
		MethodInfo check = typeof(ArmsCraftManager).GetMethod("update_check_enough_material", BindingFlags.NonPublic | BindingFlags.Instance);
		InventoryDataManager stock = SingletonDeletable<InventoryDataManager>.Instance;

		stock.SetInventoryGarageData(new List<InventoryItemParameter> { item(1, MATERIAL, 2) }, 10);
		check.Invoke(craft, null);
		Assert.False(recipes[0].isEnoughMaterial);

		stock.SetInventoryGarageData(new List<InventoryItemParameter> { item(1, MATERIAL, 3) }, 10);
		check.Invoke(craft, null);
		Assert.True(recipes[0].isEnoughMaterial);
	}

	// The opened craft menu takes no escape while its window is still loading behind the fade.
	[Fact]
	public void ForgeCraft_OpenedMenuTakesNoEscapeWhileLoading()
	{
		FieldStartTests.start();
		Assert.True(FieldStartTests.game_start_loads());
		ArmsCraftManager craft = Singleton<ArmsCraftManager>.Instance;
		craft.AwakeMenu(null);
		frames(60, () => { craft.Update(); return false; });

		Singleton<WindowFocusManager>.Instance.OnEscapeEvent();
		Assert.True(craft.IsOpenMenu);
		Assert.False(craft.IsEnableControll);
		craft.Hide();
	}

	// The gacha staging is picked from the best rarity among the items the server drew.
	[Fact]
	public void GashaResult_StagingFromBestRarityOfDrawnItems()
	{
		load_tables();
		int[] rarities = GashaLottery.GetRaritys(new[] { MATERIAL, 12345, POTION });
		Assert.Equal(new[] { 2, 0, 3 }, rarities);

		GashaLottery lottery = new GashaLottery();
		GashaLottery.GashaLotteryData low = lottery.CreateGashaLotteryData(rarities);
		Assert.Contains(low.Character, new[] { GashaController.GashaCharacter.Karina, GashaController.GashaCharacter.Jj });
		Assert.Equal(GashaController.GashaPush.None, low.PushButton);
		// Only the rarity-5 staging casts Homura: among draws whose best item is RARE she comes now and then.
		int[] best_rare = GashaLottery.GetRaritys(new[] { MATERIAL, RARE, POTION });
		Assert.Contains(GashaController.GashaCharacter.Homura, Enumerable.Range(0, 50).Select(_i => lottery.CreateGashaLotteryData(best_rare).Character));
	}

	// Leaving the gacha while its staging prefabs still load tears the staging down: the loads not
	// yet back hold nothing to release.
	[Fact]
	public void GashaTheater_LeftWhileLoadingTearsDown()
	{
		EngineHost.Reset();
		GashaTheater theater = new GashaTheater();
		theater.Load();
		Assert.False(theater.IsEndLoad());
		theater.PreDelete();
	}

	// A login bonus day leads to the next day of its table; the last day has none.
	[Fact]
	public void LoginBonusTable_NextDayFollowsRowOrder()
	{
		LoginBonusTableMaster table = new LoginBonusTableMaster(new[]
		{
			new LoginBonusData { Day = 1, RewardType01 = 3, ItemId01 = MATERIAL, NumberOf01 = 2 },
			new LoginBonusData { Day = 3, RewardType01 = 2, RewardType02 = 1, NumberOf01 = 100 },
			new LoginBonusData { Day = 7, RewardType01 = 1 },
		});

		Assert.Equal(3, table.GetNextTableData(1).day);
		Assert.Equal(7, table.GetTableData(3).next_day);
		Assert.Null(table.GetNextTableData(7));
		Assert.Null(table.GetTableData(2));
		Assert.Equal(LoginBonusIcon.IconType.Container, table.GetTableData(3).groupIconType);
		Assert.Equal(2, table.GetTableData(3).reward_data_size);
		Assert.Equal(LoginBonusIcon.IconType.Item, table.GetTableData(1).reward_types[0]);
	}

	// A table with no rows finds nothing instead of failing.
	[Fact]
	public void LoginBonusTable_EmptyTableFindsNoDay()
	{
		LoginBonusTableMaster table = new LoginBonusTableMaster(new LoginBonusData[0]);

		Assert.Null(table.GetTableData(1));
		Assert.Null(table.GetNextTableData(1));
		Assert.Empty(table.GetTableDataAll());
	}

	// A skill panel slot set to a counted bullet shows the gun's bullet count.
	[Fact]
	public void SlotIcon_CountedBulletShowsItsCount()
	{
		EngineHost.Reset();
		GameObject slot = new GameObject("slot_0", typeof(UnityEngine.UI.Image));
		foreach (string image in new[] { "icon", "icon_item_sub", "gun" }) EditorUi.Child(slot, image, typeof(UnityEngine.UI.Image));
		EditorUi.Child(slot, "text_size", typeof(UnityEngine.UI.Text));
		GameObject num = EditorUi.Child(slot, "num");
		UnityEngine.UI.Text count = EditorUi.Child(num, "Text", typeof(RectTransform), typeof(UnityEngine.UI.Text)).GetComponent<UnityEngine.UI.Text>();
		EditorUi.Child(num, "Text_sub", typeof(UnityEngine.UI.Text));
		SlotIcon icon = new SlotIcon(slot, UIBtlSpritesManager.Skill.BTN_SMALL1);

		icon.SetIcon(SlotIconParameter.CreateForGun(ActionButtons.ACTION_BUTTONS.ShotAragami, new GunParam { Bullet = UIBtlSpritesManager.BulletType.ARGM_S, Num = 5 }));

		Assert.True(num.activeSelf);
		Assert.Equal("5", count.text);
	}
}
