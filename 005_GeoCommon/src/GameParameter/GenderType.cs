namespace Geo.Common.GameParameter
{
	public enum GenderType : byte
	{
		/// <summary>
		/// None is 0; Common applies to either gender.
		/// </summary>
		None,

		Masculine, // 男性
		Feminine, // 女性
		Common, // 共通
	}
}
