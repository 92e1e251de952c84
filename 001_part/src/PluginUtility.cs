/*
 * Creates one platform implementation on the first Plugin() call and caches it: the iOS one on
 * iPhone players, the standalone one on every other platform.
 */
using UnityEngine;

/// <summary>
/// プラグインのユーティリティ機能の入口.
/// </summary>
public static class PluginUtility {
	private static PluginUtilityInterface plugin;

	/// <summary>
	/// エンジンが報告するプラットフォーム向けの実装を返す.
	/// </summary>
	public static PluginUtilityInterface Plugin() {
		if (plugin == null) {
			if (Application.platform == RuntimePlatform.IPhonePlayer) {
				plugin = new PluginUtilityIOS();
			} else {
				plugin = new PluginUtilityStandalone();
			}
		}
		return plugin;
	}
}
