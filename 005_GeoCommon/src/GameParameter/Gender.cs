/*
 * Checks whether a current sex type satisfies a required gender. Common accepts any sex, Masculine
 * and Feminine need Male or Female, and None fails.
 */
using static Geo.Common.Player.LooksParameters;

namespace Geo.Common.GameParameter
{
	public class Gender
	{
		/// <summary>
		/// 性別チェック
		/// </summary>
		/// <param name="_target_gender">指定された性別</param>
		/// <param name="_sex_type">現在の性別</param>
		/// <returns>チェックＯＫならtrue、そうでなければfalse</returns>
		public static bool IsMatch(GenderType _target_gender,SexTypeCode _sex_type)
		{
			switch(_target_gender) {
			case GenderType.None:
				return false;
			case GenderType.Common:
				return true;
			case GenderType.Masculine:
				return _sex_type == SexTypeCode.Male;
			case GenderType.Feminine:
				return _sex_type == SexTypeCode.Female;
			default:
				// Unlisted GenderType values fail, the same as None.
				return false;
			}
		}
	}
}
