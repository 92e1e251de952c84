namespace Geo.Common.GameParameter
{
	/// <summary>
	/// パーティリーダーの役割（リーダースキル）. パーティ検索で役割を問わない時は NONE.
	/// </summary>
	public enum RoleType : byte
	{
		NONE = 0,
	}
}
