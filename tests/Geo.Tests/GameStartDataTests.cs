using System;
using System.Collections;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The game-start load: the resource-download scene's managers task reading the master data that
// ships under Resources.
public class GameStartDataTests
{
	private const int MAX_FRAMES = 60 * 60;

	// From the start to the resource-download scene's managers task, run in the scene's task
	// manager as its run_task runs it: the task asks MasterDataManager for the game-start load,
	// waits for it, then for the initial data. The scene's download tasks before it stop at the
	// asset-bundle manifest, whose bundle format the engine stand-in does not read, so the scene
	// object is kept from its Start here. The UI canvas, the scene's progress screen and the
	// dead-state menu's prefabs are made in the engine's editor, not held here: they stand bare.
	[Fact]
	public void ResourceDownloadScene_ManagersTaskLoadsEveryGameStartTable()
	{
		FieldStartTests.start();
		FieldStartTests.dead_state_prefabs();
		Text count = GameObject.Find("ResourceDownloadUI/UI/overall_progress_text").GetComponent<Text>();
		ResourceDownloadSceneManager scene = new GameObject("ResourceDownload").AddComponent<ResourceDownloadSceneManager>();
		scene.enabled = false;
		TaskManager tasks = scene.gameObject.AddComponent<TaskManager>();
		tasks.AddTask((IEnumerator)typeof(ResourceDownloadSceneManager).GetMethod("initialize_managers_task", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(scene, null));
		scene.StartCoroutine(tasks.Run());
		for (int i = 0; i < MAX_FRAMES && count.text != "2/2"; i++) EngineHost.Frame();

		Assert.True(Singleton<MasterDataManager>.Instance.IsLoadEndOnGameStart);
		Assert.Equal("2/2", count.text);
		// The tables name each other: the field's pop group to its enemy, a spawn point to its
		// field's name, the tips to their text.
		EnemyID enemy = Assert.Single(Singleton<FieldDataManager>.Instance.GetAllEnemyIdsInField(1));
		Assert.NotNull(MasterDataManager.enemyData.GetData(enemy.enemyServerId));
		Assert.NotEmpty(Singleton<FieldDataManager>.Instance.GetFieldName(FieldPlayerSpawnID.ID_10));
		Assert.NotEmpty(Singleton<TextDataManager>.Instance.GetTipsText(MasterDataManager.tipsDataManager.FindTipsDataRandom().TextId));
	}

	// An emote made for one sex only has no motion names for the other; the emote table still loads.
	[Fact]
	public void EmotionTable_AnEmoteForOneSexOnlyLoads()
	{
		EngineHost.Reset();
		string root = Path.Combine(Path.GetTempPath(), "GameStartDataTests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Path.Combine(root, "Data", "MasterData"));
		File.WriteAllText(Path.Combine(root, "Data", "MasterData", "EmotionData.txt"), "EmotionId\tTextId\tTargetGender\tIsLoop\tResourceNumber\tIconId\n1\t100\t1\t0\t001\t1\n");
		EngineHost.ResourcesRoot = root;
		EmotionDataManager emotions = new EmotionDataManager();
		emotions.RequestLoadOnGameStart();
		for (int i = 0; i < 30 && !emotions.IsLoadEndOnGameStart; i++) { Singleton<ResourceManager>.Instance.Update(); EngineHost.Frame(); }
		EngineHost.ResourcesRoot = null;
		Assert.True(emotions.IsLoadEndOnGameStart);
		Assert.Equal(1, emotions.numberOfEmotions);
	}

	// A row of a category the NPC texts do not keep (4), ahead of a talk row in their table, leaves
	// the talk row read by the game-start load.
	[Fact]
	public void NpcTexts_ARowOfAnUnkeptCategoryLeavesTheRowsAfterItRead()
	{
		FieldStartTests.start();
		FieldStartTests.master_table("NpcTextData", "CategoryId\tTextGroupId\tTextId\tVoiceId\n4\t1\t1\t0\n2\t5\t1\t9\n");
		Assert.True(FieldStartTests.game_start_loads());

		Assert.Equal(9, Assert.Single(Singleton<TextDataManager>.Instance.GetNpcTexts(NpcTextCategory.Talk, 5)).VoiceId);
	}
}
