#define USE_JALRIVIA_GALTANO_ID

using UnityEngine;
using System.Collections.Generic;
using Geo.Common;
using ApplicationSetting = Geo.Common.ApplicationSetting;
using Geo.Client;

public static class ApplicationSettings {

	public const string PLATFORM_CODE = "android";
	public const ApplicationSetting.PlatformType PLATFORM_TYPE	= ApplicationSetting.PlatformType.AndroidRelease;
	public const string DISTRIBUTION_CODE = "googleplay";

	public static string MASTER_SERVER_ADDRESS
	{
		get {
			return "game01.example:30050";
		}
	}

	public static string APPLICATION_ID
	{
		get {
			return Version.ApplicationId;
		}
	}

	public static string TITLE_DEBUGING_MESSAGE
	{
		get {
			return string.Empty;
		}
	}

	public const string OFFICIAL_SITE_URL = "";
	public const string OFFICIAL_TWITTER_URL = "https://twitter.com/example_game";

	/// <summary>
	/// Roots of the web servers the addresses below are built on. A run points them at this
	/// machine (a file:// folder or a local server) before the program starts.
	/// </summary>
	public static string WebDomain = "https://www.game-portal.example";
	public static string CdnDomain = "https://cdn.game-portal.example";
	public static string AuthDomain = "https://auth.game-portal.example";

	public static string SHOP_DOMAIN
	{
		get { return WebDomain + "/";}
	}

	public static string MAINTENANCE_CHECK_URL
	{
		get { return SHOP_DOMAIN + "ignition/gamemaintenance"; }
	}

	public static string MAINTENANCE_URL
	{
		get{ return OFFICIAL_TWITTER_URL; }
	}

	public static string APPLICATION_VERSION_URL {
		get {
			return CdnDomain + "/oeg/jp/rel/0001/Android/web/appversion.txt";
		}
	}

	public static string NOTIFICATION_URL
	{
		get { return WebDomain + "/information/"; }
	}

	public static string CONTACT_URL
	{
		get { return "https://support.example/contact/input_c/1680"; }
	}

	public static string USER_POLICY_URL
	{
		get { return WebDomain + "/outline/rule"; }
	}

	public static string USER_POLICY_VERSION_URL {
		get {
			return CdnDomain + "/oeg/jp/rel/0001/Android/web/version.txt";
		}
	}

	public static string ASSET_BUNDLE_DOMAIN {
		get { return CdnDomain; }
	}

	public static string RATE_APPLICATION_URL
	{
		get { return "https://play.google.com/store/apps/details?id=com.example.gameonline"; }
	}

	public static string AUTH_DOMAIN { get { return AuthDomain; } }

	public const string AUTH_ALLETO_WEBVIEW = "https://id.example/v2/oauth2/login?callback=https%3A%2F%2Fid.example%2Fv2%2Foauth2%2Fauth%3Fclient_id%3DYOUR_CLIENT_ID%26redirect_uri%3Dhttp%3A%2F%2Fgame.example%2Faccepted.php%3Fut%3D{0}%2526platform_code%253D{1}%2526auth_type_code%253Dbnid%26scope%3DJpGroupAll%26&client_id=YOUR_CLIENT_ID&adcode=&scope=JpGroupAll&prompt=login";

	public const string AUTH_OPENBROWSERLINK_STARTSWITH = "https://id.example/portal/";

#if USE_JALRIVIA_GALTANO_ID
	public const string CUSTOM_URL_SCHEME_OPENBYMAIL = "com.example.gameonline";
	public const string CUSTOM_URL_SCHEME_OPENBYMAIL_SUFFIX = "://provide?";
#endif

	public static string AUTH_REDIRECT_WEBVIEW { get { return AuthDomain + "/getIntegrationAuth?"; } }

	public static void AddWebServerUserParam( ref Dictionary<string, string> _param )
	{
		_param.Add("garnorex_token", SingletonMonoBehaviour<AuthManager>.Instance.GarnorexToken);
		_param.Add("platform_code", PLATFORM_CODE);
		_param.Add("distribution_code", DISTRIBUTION_CODE);
	}

	public static int SVN_REVISION_NUMBER {
		get { return SvnRevisionNumber.RevisionNumber; }
	}

	public static string	UNITY_VERSION
	{
		get { return Application.unityVersion; }
	}
}
