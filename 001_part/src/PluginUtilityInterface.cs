/// <summary>
/// プラグインのユーティリティ機能のインターフェース.
/// </summary>
public interface PluginUtilityInterface {
	/// <summary>
	/// 端末設定の国を取得.
	/// </summary>
	string CountryCode();

	/// <summary>
	/// Androidマニフェストもしくは、iOSのinfo.plistに記述されている、バージョンをStringで返却
	/// </summary>
	string VersionName();

	/// <summary>
	/// デバイスのIDを返却する
	/// </summary>
	string DeviceId();

	/// <summary>
	/// トーストの表示.
	/// </summary>
	void Toast(string log);

	/// <summary>
	/// マーケットにアクセス
	/// </summary>
	void OpenMarcket();

	/// <summary>
	/// アプリのパッケージ名.
	/// </summary>
	string PackageName();

	/// <summary>
	/// カスタムURLスキームで起動された時のデータ.
	/// </summary>
	string GetCustomUrlSchemeData();

	/// <summary>
	/// AppsFlyerの初期化.
	/// </summary>
	void initialize_AppsFlyer();

	/// <summary>
	/// XIGNCODEにユーザー情報を設定.
	/// </summary>
	void Xigncode_SetUserInfo(string _user_id);
}
