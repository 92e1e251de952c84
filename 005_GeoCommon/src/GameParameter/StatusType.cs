/*
 * Gives status kinds as an int: Normal 0, Dead 1, Invincible 2 and Transport 3.
 */
namespace Geo.Common.GameParameter
{
	public enum StatusType : int
	{
		Normal,
		Dead,
		Invincible,
		Transport,
	}
}
