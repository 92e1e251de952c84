using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The start, from the first scene's SysManagerDummyObj through the host's frame loop.
public class StartTests
{
	private const int MAX_FRAMES = 60 * 60;

	// A web folder of this machine for the version and maintenance checks: this program's version
	// is supported, no maintenance.
	internal static string web_root(string _version = null, bool _maintenance = false)
	{
		string root = Path.Combine(Path.GetTempPath(), "GeoStartTests", Guid.NewGuid().ToString("N"));
		string cdn = Path.Combine(root, "cdn", "oeg", "jp", "rel", "0001", "Android", "web");
		string www = Path.Combine(root, "www", "ignition");
		Directory.CreateDirectory(cdn);
		Directory.CreateDirectory(www);
		File.WriteAllText(Path.Combine(cdn, "appversion.txt"), _version ?? Application.version);
		File.WriteAllText(Path.Combine(www, "gamemaintenance"), "{\"is_game_maintenance\":" + (_maintenance ? "true" : "false") + "}");
		return root;
	}

	// The scene SceneManager was asked to change to (Invalid while none).
	internal static Scenes picked_scene(SceneManager _scenes)
	{
		return (Scenes)typeof(SceneManager).GetField("change_scene", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(_scenes);
	}

	// The program as the host starts it, the web servers it names pointed at _web_root on this
	// machine, its Resources read from _resources_root (the build's when null). The first scene's
	// UI canvas, made in the engine's editor, stands bare with what _build adds (none without it,
	// as the host starts).
	internal static SceneManager start(string _web_root, Action<GameObject> _build = null, string _resources_root = null)
	{
		EngineHost.Reset();
		if (_resources_root != null) EngineHost.ResourcesRoot = _resources_root;
		GeoHost.PointWebAt(_web_root);
		if (_build != null) EditorUi.BuildCanvas(_build);
		GeoHost.CreateFirstScene();
		EngineHost.Frame();
		return SingletonMonoBehaviour<SceneManager>.Instance;
	}

	[Fact]
	public void Start_LoadsMasterDataAndChangesToWebLogin()
	{
		SceneManager scenes = start(web_root());
		for (int i = 0; i < MAX_FRAMES && picked_scene(scenes) == Scenes.Invalid; i++) EngineHost.Frame();

		Assert.True(SingletonMonoBehaviour<SysManager>.IsEntity);
		Assert.True(SingletonMonoBehaviour<SoundManager>.IsEntity);
		Assert.True(SingletonMonoBehaviour<NetworkManager>.IsEntity);
		Assert.True(Singleton<MasterDataManager>.Instance.IsLoadEndOnStartup);
		Assert.True(Singleton<TextDataManager>.Instance.isSystemReady);
		Assert.Equal(Scenes.WebLogin, picked_scene(scenes));
	}

	// A version file with a blank line after this program's version still lets the start go on
	// to WebLogin.
	[Fact]
	public void Start_ChangesToWebLoginWhenTheVersionFileHasABlankLine()
	{
		SceneManager scenes = start(web_root(Application.version + "\n\n"));
		for (int i = 0; i < MAX_FRAMES && picked_scene(scenes) == Scenes.Invalid; i++) EngineHost.Frame();

		Assert.Equal(Scenes.WebLogin, picked_scene(scenes));
	}

	// A table missing from Resources stops the start in the Startup scene, master data not loaded.
	[Fact]
	public void Start_StopsInStartupWhenATableIsMissing()
	{
		string resources = Path.Combine(Path.GetTempPath(), "GeoStartTests", Guid.NewGuid().ToString("N"));
		string tables = Path.Combine(resources, "Data", "MasterData");
		Directory.CreateDirectory(tables);
		foreach (string file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources", "Data", "MasterData")))
		{
			if (Path.GetFileNameWithoutExtension(file) != "SystemSEData") File.Copy(file, Path.Combine(tables, Path.GetFileName(file)));
		}
		SceneManager scenes = start(web_root(), null, resources);
		EngineHost.Frames(MAX_FRAMES);

		Assert.False(Singleton<MasterDataManager>.Instance.IsLoadEndOnStartup);
		Assert.True(scenes.isCurrentScene(Scenes.Startup));
		Assert.Equal(Scenes.Invalid, picked_scene(scenes));
	}

	// A version the server does not list, or the maintenance flag, stops the start in Startup.
	[Theory]
	[InlineData("9.9.9", false)]
	[InlineData(null, true)]
	public void Start_StopsInStartupWhenACheckFails(string _version, bool _maintenance)
	{
		SceneManager scenes = start(web_root(_version, _maintenance));
		EngineHost.Frames(MAX_FRAMES);

		Assert.True(Singleton<MasterDataManager>.Instance.IsLoadEndOnStartup);
		Assert.True(scenes.isCurrentScene(Scenes.Startup));
		Assert.Equal(Scenes.Invalid, picked_scene(scenes));
	}
}
