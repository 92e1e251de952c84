using System.Runtime.InteropServices;

/// <summary>
/// プラグインのユーティリティ機能.
/// </summary>
public class PluginUtilityIOS : PluginUtilityInterface {
    /// <summary>
    /// "__Internal" binds to native code statically linked into the iOS build, so these calls
    /// resolve only on device builds; elsewhere they fail at call time.
    /// </summary>
    [DllImport("__Internal")]
    private static extern string _CountryCode();

    [DllImport("__Internal")]
    private static extern string _VersionName();

    [DllImport("__Internal")]
    private static extern string _IdentifierForVendor();

    public PluginUtilityIOS() {
	}

	/// <summary>
	/// 端末設定の国を取得.
	/// </summary>
	/// <returns>国コード取得.</returns>
	public string CountryCode() {
		return _CountryCode();
    }
	
	/// <summary>
	/// Androidマニフェストもしくは、iOSのinfo.plistに記述されている、バージョンをStringで返却
	/// </summary>
	/// <returns>versionName</returns>
    public string VersionName() {
        return _VersionName();
    }

	/// <summary>
	/// ベンダーの識別ID.
	/// </summary>
	public string DeviceId() {
        // Returns the native vendor identifier as is; no fallback is applied here.
        return _IdentifierForVendor();
    }

	/// <summary>
	/// トーストの表示.
	/// </summary>
	public void Toast(string log) {
	}

	/// <summary>
	/// マーケットにアクセス
	/// </summary>
	public void OpenMarcket() {
	}

	/// <summary>
	/// アプリのパッケージ名.
	/// </summary>
	public string PackageName() {
		return UnityEngine.Application.identifier;
	}

	/// <summary>
	/// カスタムURLスキームで起動された時のデータ.
	/// </summary>
	public string GetCustomUrlSchemeData() {
		return UnityEngine.Application.absoluteURL;
	}

	/// <summary>
	/// AppsFlyerの初期化.
	/// </summary>
	public void initialize_AppsFlyer() {
	}

	/// <summary>
	/// XIGNCODEにユーザー情報を設定.
	/// </summary>
	public void Xigncode_SetUserInfo(string _user_id) {
	}
}
