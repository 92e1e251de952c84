/*
 * Maps asset paths under the AssetBundle input directory to lowercase bundle names, and builds the
 * base download URL from a configured domain and the running platform's name. BUILD_SETTINGS is an
 * ordered rule table: a rule applies to paths whose directory starts with its InputDir, and the
 * first rule whose directory and extension both fit is used, so entry order matters. The chosen
 * rule then cuts the path down to its own directory plus at most TargetDepth further folder
 * levels, or keeps the whole path when TargetDepth is -1. GenerateAssetNameFromAssetPath produces
 * the matching lowercase, extension-free names used to find assets inside a loaded bundle.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

/// <summary>
/// AssetBundleに関する設定。
/// </summary>
public static class AssetBundleSettings
{
	public const string INPUT_ASSET_BUNDLE_DIR = "Assets/" + "AssetBundleResources/";	// AssetBundleの入力ディレクトリ(Assets/直下から)
	public const string OUTPUT_ASSET_BUNDLE_DIR = "AssetBundles/";						// AssetBundlesビルド時の出力ディレクトリ(プロジェクト直下から)
	public const string OUTPUT_ANDROID_ASSET_BUNDLE_DIR = OUTPUT_ASSET_BUNDLE_DIR + "Android/";	// AndroidのAssetBundleの出力ディレクトリ
	public const string OUTPUT_IOS_ASSET_BUNDLE_DIR = OUTPUT_ASSET_BUNDLE_DIR + "iOS/";		// iOSのAssetBundleの出力ディレクトリ
	public const string OUTPUT_WINDOWS_ASSET_BUNDLE_DIR = OUTPUT_ASSET_BUNDLE_DIR + "Windows/";	// WindowsのAssetBundleの出力ディレクトリ

	/// <summary>
	/// Appended to generated bundle names unless a caller passes false for _set_extention.
	/// </summary>
	public const string ASSET_BUNDLE_EXTENTION = ".unity3d";							// AssetBundleの拡張子

	public const string ASSET_BUNDLE_INFO_FILE_NAME = "Info.txt";						// AssetBundleのバージョンなど情報ファイル名
	public const string ASSET_BUNDLE_SINGLE_MANIFEST_NAME = "AssetBundleManifest";		// Unity内蔵のAssetBundleマニフェスト名(Build時に出力される1つだけ)
	public const string ASSET_BUNDLE_DOWNLOAD_DIR = "oeg/jp/pub/100/";					// AssetBundleをダウンロードしてくるディレクトリ(asset_bundle_dirからの相対)

	#region 入力設定

	/// <summary>
	/// AssetBundle作成時の設定。
	/// INPUT_ASSET_BUNDLE_DIR / InputDir ~ InputDirから何階層かでAssetBundle化、という設定を作る
	/// </summary>
	private static readonly AssetBundleBuildSetting[] BUILD_SETTINGS = new AssetBundleBuildSetting[]
	{
		// 2D
		new AssetBundleBuildSetting( "2DEffects/Prefab"				, "prefab"			, -1),

		// Animation
		new AssetBundleBuildSetting( "Animation/Arm"				, "anim"			, 0),
		new AssetBundleBuildSetting( "Animation/Pc"				, "anim"			, 0),
		new AssetBundleBuildSetting( "Animation/Prefab"			, "prefab"			, -1),
	
		// Arms武器
		new AssetBundleBuildSetting( "Arms"						, "prefab,mat"		, 3),

		// Character
		new AssetBundleBuildSetting( "Character/Common"	, "*"						, 0),
		new AssetBundleBuildSetting( "Character/NPC"	, "prefab,anim"				, 1),
		new AssetBundleBuildSetting( "Character/PC/Avatar"	, "prefab,mat"			, 2),
		new AssetBundleBuildSetting( "Character/PC/Bone"	, "prefab"				, 0),

		// Dataはすべて
		new AssetBundleBuildSetting( "Data"						, "*"				, -1),

		// Effect
		new AssetBundleBuildSetting( "Effect/Effects"				, "prefab,anim"		, -1),
		new AssetBundleBuildSetting( "Effect/Materials"			, "mat"				, 0),
		
		// ガシャ
		new AssetBundleBuildSetting( "Gasha"						, "prefab"			, 0),

		// MainMenuはすべて
		new AssetBundleBuildSetting( "MainMenu"					, "*"				, -1),
	
		// マップ系一切合切
		new AssetBundleBuildSetting( "map"							, "*"			,		-1),

		// Models
		new AssetBundleBuildSetting( "Models/Enemy"				, "prefab"			, 1),	// 下1階層: "Models/Enemy/strong/A_0001"
		new AssetBundleBuildSetting( "Models/Map"					, "prefab"			, 1),	// 下1階層: "Models/Enemy/strong/A_0001"
		new AssetBundleBuildSetting( "Models/Pc"					, "prefab"			, 0),	// 下1階層未満: "Models/PC"
		new AssetBundleBuildSetting( "Models/Pc_Female"			, "prefab"			, 0),	// 下1階層未満: "Models/PC"
		new AssetBundleBuildSetting( "Models/Shadow"				, "prefab"			, 0),	// 下1階層未満: "Models/Shadow"

		// Obj背景
		new AssetBundleBuildSetting( "Obj"							, "prefab"				, 1),
	
		new AssetBundleBuildSetting( "Shaders"						, "shader"			, 0),

		// サウンドはすべて
		new AssetBundleBuildSetting( "Sound"						, "*"				, -1),

		// ストーリーパート関連は全ファイル
		new AssetBundleBuildSetting( "StoryPart"					, "*"				, -1),

		// Tips
		new AssetBundleBuildSetting( "Tips"						, "*"				, -1),

		// バナー
		new AssetBundleBuildSetting( "OrderMenuBanner"				, "*"				, -1),
	};

	#endregion

	/// <summary>
	/// Evaluated once, when the class is first used. For a platform that GetPlatformName does not
	/// list, the name is null and adds nothing to the concatenation.
	/// </summary>
	public static readonly string ASSET_BUNDLE_URL =
		ApplicationSettings.ASSET_BUNDLE_DOMAIN + "/" + ASSET_BUNDLE_DOWNLOAD_DIR + GetPlatformName() + "/";

	/// <summary>
	/// プラットフォームの名称
	/// </summary>
	/// <returns></returns>
	public static string GetPlatformName()
	{
		return get_platform_name(Application.platform);
	}

	/// <summary>
	/// Only four player platforms have names here; any other value, editor platforms included,
	/// returns null.
	/// </summary>
	private static string get_platform_name(RuntimePlatform _target)
	{
		switch (_target)
		{
			case RuntimePlatform.Android:
				return "Android";
			case RuntimePlatform.IPhonePlayer:
				return "iOS";
			case RuntimePlatform.WindowsPlayer:
				return "Windows";
			case RuntimePlatform.OSXPlayer:
				return "Mac";
		}
		return null;
	}


	#region アセット名からAssetBundle名や名前を生成下

	/// <summary>
	/// Example: "Assets/AssetBundleResources/Models/Enemy/strong/A_0001.prefab" gives the directory
	/// "Models/Enemy/strong" and the extension "prefab". It selects the "Models/Enemy" rule (depth
	/// 1) and returns "models/enemy/strong.unity3d". Null means no name can be made: the path is
	/// empty, has no extension, lies outside the input directory, or matches no rule.
	/// </summary>
	public static string GenerateAssetBundleNameFromAssetPath(string _asset_path)
	{
		if(string.IsNullOrEmpty(_asset_path))
		{
			return null;
		}

		string asset_name = Path.GetFileNameWithoutExtension(_asset_path);

		string extention = Path.GetExtension(_asset_path);
		if(string.IsNullOrEmpty(extention))
		{
			return null;
		}
		extention = extention.Replace(".", string.Empty);

		string directory_path = Path.GetDirectoryName(_asset_path).Replace('\\', '/');
		// The input directory must be the very start of the path, in exact case. Backslashes were
		// turned into slashes first, so Windows-style paths still compare.
		if(directory_path.IndexOf(INPUT_ASSET_BUNDLE_DIR) != 0)
		{
			return null;
		}
		directory_path = directory_path.Remove(0, INPUT_ASSET_BUNDLE_DIR.Length);

		AssetBundleBuildSetting target_setting = null;
		// First match wins. A rule whose directory fits but whose extension list does not is
		// skipped, and a later rule may still claim the path.
		for (int build_setting_index = 0; build_setting_index < BUILD_SETTINGS.Length; ++build_setting_index)
		{
			AssetBundleBuildSetting build_setting = BUILD_SETTINGS[build_setting_index];
			if(build_setting.CheckDirectory(directory_path))
			{
				if(build_setting.CheckExtention(extention))
				{
					target_setting = build_setting;
					break;
				}
			}
		}

		if(null == target_setting)
		{
			return null;
		}

		// The rebuilt resource path is relative to the input directory and has no extension, which
		// is the form the rule's own name generator expects.
		string resource_path = directory_path + "/" + asset_name;
		return target_setting.GenerateAssetBundleNameFromResourcePath(resource_path);
	}

	/// <summary>
	/// Strips the input directory prefix, written either as declared or fully lowercase, then cuts
	/// at the first "." anywhere in the path and lowercases the rest. Example:
	/// "Assets/AssetBundleResources/Models/Pc/Body.prefab" and "Models/Pc/Body" both give
	/// "models/pc/body".
	/// </summary>
	public static string GenerateAssetNameFromAssetPath(string _asset_path)
	{
		string asset_path = _asset_path;
		if(asset_path.IndexOf( INPUT_ASSET_BUNDLE_DIR) == 0 ||
				asset_path.IndexOf(text_info.ToLower(INPUT_ASSET_BUNDLE_DIR)) == 0)
		{
			asset_path = asset_path.Remove(0, INPUT_ASSET_BUNDLE_DIR.Length );
		}

		var tail = asset_path.IndexOf(".");
		if (tail >= 0)
		{
			asset_path = asset_path.Remove(tail);
		}

		asset_path = text_info.ToLower(asset_path);
		return asset_path;
	}

	#endregion

	#region リソースパスからAssetBundle名や名前を生成

	/// <summary>
	/// Takes a resource path that is already relative to the input directory and has no extension,
	/// such as "Sound/BGM/Title". With the "Sound" rule (depth -1) it returns
	/// "sound/bgm/title.unity3d".
	/// </summary>
	public static string GenerateAssetBundleNameFromResourcePath(string _resource_path, bool _set_extention = true)
	{
		AssetBundleBuildSetting _setting = get_asset_bundle_build_setting(_resource_path);
		if(null == _setting)
		{
			return null;
		}

		return _setting.GenerateAssetBundleNameFromResourcePath(_resource_path, _set_extention);
	}

	/// <summary>
	/// Unlike the asset-path lookup, only the directory prefix is checked here. The first rule
	/// whose InputDir starts the path is returned whatever the file type.
	/// </summary>
	private static AssetBundleBuildSetting get_asset_bundle_build_setting(string _resource_path)
	{
		for (int build_setting_index = 0; build_setting_index < BUILD_SETTINGS.Length; ++build_setting_index)
		{
			AssetBundleBuildSetting build_setting = BUILD_SETTINGS[build_setting_index];
			if (_resource_path.IndexOf(build_setting.InputDir) == 0)
			{
				return build_setting;
			}
		}

		return null;
	}

	/// <summary>
	/// Lower-casing uses the invariant culture, so names and keys are the same on every device.
	/// </summary>
	static TextInfo text_info = CultureInfo.InvariantCulture.TextInfo;

	/// <summary>
	/// Lowercases with the invariant culture, drops every space and cuts at the first ".", so
	/// "Sound/BGM 01.wav" becomes "sound/bgm01".
	/// </summary>
	public static string ConvertToAssetBundlePathFormat(string _path)
	{
		string Result = _path;
		Result = text_info.ToLower(Result);
		Result = Result.Replace(" ", string.Empty);

		var tail = Result.IndexOf(".");
		if (tail >= 0)
		{
			Result = Result.Remove(tail);
		}

		return Result;

	}


	#endregion

	#region Inner class:AssetBundleBuildSetting

	/// <summary>
	/// AssetBundleをビルドする際の設定。
	/// </summary>
	private class AssetBundleBuildSetting
	{
		/// <summary>
		/// Directory relative to the input directory. It is tested as a plain string prefix, not
		/// against whole folder names.
		/// </summary>
		public string InputDir;
		/// <summary>
		/// Exact, case-sensitive extensions without the dot; "*" as the first entry accepts any
		/// extension.
		/// </summary>
		public string[] ExtentionPatterns;
		/// <summary>
		/// -1 names the bundle after the full resource path, 0 after InputDir alone, and n after
		/// InputDir plus up to n more folder levels.
		/// </summary>
		public int TargetDepth;
		
		public AssetBundleBuildSetting(string _input_dir, string _extention_pattern, int _target_depth)
		{
			InputDir = _input_dir;
			// Split keeps surrounding spaces, so patterns must be written without them.
			ExtentionPatterns = _extention_pattern.Split(',');
			TargetDepth = _target_depth;
		}

		public bool CheckDirectory(string _dir)
		{
			return _dir.IndexOf(InputDir) == 0;
		}

		public bool CheckExtention(string _ext)
		{
			if (ExtentionPatterns.Length == 0)
			{
				return true;
			}

			// Only a leading "*" is treated as a wildcard; in any other position it is compared as
			// literal text.
			if (ExtentionPatterns[0] == "*")
			{
				return true;
			}

			for (int pattern_index = 0; pattern_index < ExtentionPatterns.Length;
					++pattern_index)
			{
				string pattern = ExtentionPatterns[pattern_index];
				if (pattern == _ext)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// AssetBundle名を生成する
		/// </summary>
		public string GenerateAssetBundleNameFromResourcePath(string _resource_path, bool _set_extention = true)
		{
			if (TargetDepth == -1)
			{
				return ConvertToAssetBundlePathFormat(_resource_path) + ( _set_extention ? ASSET_BUNDLE_EXTENTION : string.Empty );
			}
			else
			{
				string result_dir = InputDir;
				// Each pass removes the directory built so far plus its slash, then appends the
				// next folder name. Example with "Arms" and depth 3 on "Arms/Sword/A_01": the
				// first pass adds "Sword". The second pass finds no further slash in "A_01" and
				// stops, so the name is "arms/sword.unity3d".
				for (int i = 0; i < TargetDepth; ++i)
				{
					string local_dir = _resource_path.Remove(0, result_dir.Length + "/".Length);
					int depth_pos = local_dir.IndexOf("/");
					// Reaching the file name, which has no following slash, ends the walk early. A
					// path shallower than TargetDepth is therefore named after its deepest folder.
					if (0 < depth_pos)
					{
						local_dir = local_dir.Remove(depth_pos);
						result_dir = result_dir + "/" + local_dir;
					}
					else
					{
						break;
					}
				}

				return ConvertToAssetBundlePathFormat(result_dir) + ( _set_extention ? ASSET_BUNDLE_EXTENTION : string.Empty );
			}
		}
	}

	#endregion
}
