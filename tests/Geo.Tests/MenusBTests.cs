using System;
using System.IO;
using Geo.Common.Payment;
using UnityEngine;
using Xunit;

// Menus reached from the main and sub menus, shop purchase and story parts, as the menus call them.
public class MenusBTests
{
	// The program as the host starts it, the web servers it names pointed at an empty folder and
	// the first scene's UI canvas standing bare.
	private static void start()
	{
		StartTests.start(Path.Combine(Path.GetTempPath(), "menusb_no_web"), _canvas => { });
	}

	private static void frames(int _count, Func<bool> _until)
	{
		for (int i = 0; i < _count && !_until(); i++) EngineHost.Frame();
	}

	// A purchase starts only once the shop has priced the product; a shop that answers
	// nothing leaves it unpaid and Begin refuses, so nothing is applied.
	[Fact]
	public void ProductPurchase_RefusedWhileShopGivesNoDetail()
	{
		start();
		ProductPurchaseController controller = new ProductPurchaseController(SystemProductId.ExpandBag);
		bool? detail = null;
		controller.RequestProductDetail(_ok => detail = _ok);
		frames(600, () => detail.HasValue);

		bool finished = false;
		Assert.False(detail.Value);
		Assert.Equal(ProductPurchaseController.INVALID_NEED_PURCHASE_VIRTUAL_MONEY, controller.needPurchaseVirtualMoney);
		Assert.False(controller.Begin((_shop, _apply, _ids) => finished = true, () => { }));
		Assert.True(controller.isFinished);
		Assert.False(finished);
	}

	// A story's command list runs command by command: JUMP goes to its MARKER, skipping the
	// long WAIT, the short WAIT passes with time, and EXIT ends the story.
	[Fact]
	public void StoryPart_StepsThroughCommandList()
	{
		start();
		string story = Path.Combine(EngineHost.ResourcesRoot, "Data", "Story");
		Directory.CreateDirectory(Path.Combine(story, "Script"));
		Directory.CreateDirectory(Path.Combine(story, "Scenario"));
		File.WriteAllText(Path.Combine(story, "Script", "script_0901.txt"),
			"Command\tArgument_1\nJUMP\tend\nWAIT\t100\nMARKER\tend\nWAIT\t0.1\nEXIT\t\n");
		foreach (string name in new[] { "Scenario/scenario_0901", "CharacterNameData", "BackImageData", "CharacterImageData" })
		{
			File.WriteAllText(Path.Combine(story, name + ".txt"), "ID\tText\n");
		}

		bool? started = null;
		bool finished = false;
		StoryPartSystemManager system = SingletonDeletableMonoBehaviour<StoryPartSystemManager>.Instance;
		system.StartStory(901, _ok => started = _ok, () => finished = true);
		frames(300, () => started.HasValue);
		Assert.True(started.Value);
		Assert.False(finished);

		frames(60, () => finished);
		Assert.True(finished);
		Assert.False(system.isStarted);
	}

	// The order menu's history tab opens only for an order saved as received today.
	[Fact]
	public void OrderHistory_EnabledOnlyForOrderReceivedToday()
	{
		EngineHost.Reset();
		PlayerPrefsManager prefs = Singleton<PlayerPrefsManager>.Instance;
		prefs.LoadOrderHistoryData();
		prefs.GetOrderHistoryList().Clear();
		prefs.GetOrderHistoryList().Add(new OrderHistoryPrefs.OrderHistoryItem(100, new TimeSpan(DateTime.Now.AddDays(-2).Ticks).ToString()));
		OrderSubMenuHistory history = new GameObject("OrderHistoryList").AddComponent<OrderSubMenuHistory>();
		Assert.False(history.isEnableOrderHistoryData);

		prefs.AddAndSaveOrderHistoryData(101);
		Assert.True(history.isEnableOrderHistoryData);
	}
}
