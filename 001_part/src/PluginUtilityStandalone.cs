/// <summary>
/// プラグインのユーティリティ機能.
/// </summary>
public class PluginUtilityStandalone : PluginUtilityInterface {
    public PluginUtilityStandalone() {
	}

	/// <summary>
	/// 国コードの取得.
	/// </summary>
	/// <returns>国コードの取得.</returns>
	public string CountryCode() {
        // Fixed country value, so every non-iOS caller sees the same country regardless of machine
        // settings.
        return "JP";
	}

	/// <summary>
	/// マーケットにアクセス
	/// </summary>
	public void OpenMarcket()
	{
	}

	/// <summary>
	/// Androidマニフェストもしくは、iOSのinfo.plistに記述されている、バージョンをStringで返却
	/// </summary>
	/// <returns>versionName</returns>
	public string VersionName()
	{
		return UnityEngine.Application.version;
	}

	/// <summary>
	/// デバイスのIDを返却する
	/// </summary>
	public string DeviceId()
	{
		// Constant identifier, so every desktop or editor run reports the same device.
		return "fromEditor";
	}

	/// <summary>
	/// トーストの表示.
	/// </summary>
	public void Toast(string log) {
	}

	/// <summary>
	/// アプリのパッケージ名.
	/// </summary>
	public string PackageName()
	{
		return UnityEngine.Application.identifier;
	}

	/// <summary>
	/// カスタムURLスキームで起動された時のデータ.
	/// </summary>
	public string GetCustomUrlSchemeData()
	{
		return UnityEngine.Application.absoluteURL;
	}

	/// <summary>
	/// AppsFlyerの初期化.
	/// </summary>
	public void initialize_AppsFlyer()
	{
	}

	/// <summary>
	/// XIGNCODEにユーザー情報を設定.
	/// </summary>
	public void Xigncode_SetUserInfo(string _user_id)
	{
	}
}
