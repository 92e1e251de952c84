/*
 * Maps a PlatformType to the lowercase platform string the Web API expects; iOS maps to "iphone".
 */
using System;

namespace Geo.Common.ApplicationSetting
{
	/// <summary>
	/// プラットフォームコード表現拡張メソッドクラス
	/// </summary>
	public static class PlatFormCodeExtension
	{
        /// <summary>
        /// WebAPIで使われるString型に変換する
        /// </summary>
        public static string ToWebApiString(this PlatformType _platform)
        {
            switch (_platform)
            {
                case PlatformType.Android:
                    return "android";
                case PlatformType.iOS:
                    return "iphone";
                case PlatformType.Facebook:
                    return "facebook";
                // Any other enum value throws instead of returning a guessed string.
                default:
                    throw new System.NotImplementedException();
            }
        }
	}
}
