namespace Geo.Common.ApplicationSetting
{
	/// <summary>
	/// プラットフォーム種別. AndroidRelease is the Android platform of a release build.
	/// </summary>
	public enum PlatformType : byte
	{
		Android = 0,
		iOS,
		Facebook,
		AndroidRelease = Android,
	}
}
