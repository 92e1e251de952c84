using UnityEngine;
using System.Collections;

/// <summary>
/// マーケットSDKの初期化処理
/// </summary>
public class Task_MarcketSDKInit : CoroutineTaskBase
{
	/// <summary>
	/// 開始
	/// </summary>
	public override IEnumerator Run()
	{
		//マーケットSDKはAppsFlyerのみ	
		PluginUtility.Plugin().initialize_AppsFlyer();
		// Ends after one frame without waiting for AppsFlyer to finish starting.
		yield return 0;
	}
}
