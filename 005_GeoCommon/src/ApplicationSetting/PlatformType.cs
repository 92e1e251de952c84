namespace Geo.Common.ApplicationSetting
{
	/// <summary>
	/// プラットフォーム種別. AndroidRelease はリリースビルドの Android プラットフォーム。
	/// </summary>
	public enum PlatformType : byte
	{
		Android = 0,
		iOS,
		Facebook,
		AndroidRelease = Android,
	}
}
