using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Geo.Common.GameParameter;
using Geo.Common.Packet;
using Geo.Common.Packet.Utility;
using UnityEngine;
using Xunit;

// The skill enchant menu's lists, built from the inventory the server delivered, and the chosen
// scroll's recipe, from the tables the game start loads.
public class ForgeEnchantTests
{
	private const int SCROLL = 1007, BLADE = 2001;

	// A scroll held once in the bag is listed once; a bag's arms item is a target while no scroll
	// recipe narrows the targets. Choosing the listed scroll finds its recipe, whose lot table holds
	// the skill it can grant.
	[Fact]
	public void EnchantLists_ScrollOnceAndBagArmsAsTarget_TheScrollsRecipeGrantsASkill()
	{
		FieldStartTests.start();
		Assert.True(FieldStartTests.game_start_loads());

		InventoryDataManager inventory = SingletonDeletable<InventoryDataManager>.Instance;
		inventory.SetInventoryGarageData(new List<InventoryItemParameter>(), 10);
		inventory.SetInventoryBagData(new InventoryListRes(new[]
		{
			new ItemPacketParameter { ItemUniqueID = 1, ItemMasterID = SCROLL, Amount = 1 },
			new ItemPacketParameter { ItemUniqueID = 2, ItemMasterID = BLADE, Amount = 1 },
		}, InventoryType.Bag, 10));

		ArmsSkillEnchantManager enchant = Singleton<ArmsSkillEnchantManager>.Instance;
		const BindingFlags PRIVATE = BindingFlags.NonPublic | BindingFlags.Instance;
		typeof(ArmsSkillEnchantManager).GetMethod("UpdateEnchantScrollItemList", PRIVATE).Invoke(enchant, null);
		typeof(ArmsSkillEnchantManager).GetMethod("UpdateEnchantTargetItemList", PRIVATE).Invoke(enchant, null);

		List<InventoryItemParameter> scrolls = (List<InventoryItemParameter>)typeof(ArmsSkillEnchantManager).GetField("list_enchant_scroll", PRIVATE).GetValue(enchant);
		List<InventoryItemParameter> targets = (List<InventoryItemParameter>)typeof(ArmsSkillEnchantManager).GetField("list_enchant_target", PRIVATE).GetValue(enchant);
		Assert.Equal(1L, Assert.Single(scrolls).uniqueID);
		Assert.Equal(2L, Assert.Single(targets).uniqueID);

		// The lookups the menu's choice of a scroll makes before it shows the scroll's detail and,
		// from the lot table, the skills it can grant (the menu's prefab is made in the engine's
		// editor).
		AvatarSkillInstallRecipeData recipe = MasterDataManager.avatarSkillInstallRecipeDataManager.Find(scrolls[0].masterID);
		Assert.Equal(1, Assert.Single(MasterDataManager.avatarSkillInstallLotTableDataManager.Find(recipe.TableId)).ArmsSkillID);
	}
}
