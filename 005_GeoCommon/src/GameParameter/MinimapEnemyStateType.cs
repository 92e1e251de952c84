namespace Geo.Common.GameParameter
{
	/// <summary>
	/// MAX is 5, the state count; it is not a state.
	/// </summary>
	public enum MinimapEnemyStateType : byte
	{
		Normal,
		Detection,
		War_NPC,
		War,
		Dead,
		MAX,
		// The same values under the names the client uses.
		Sleep = Normal,
		Missing = Dead,
		END = MAX,
	}
}
