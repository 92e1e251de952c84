/*
 * Each Title entry is followed by an entry one higher: 3, 17 and 19.
 */
namespace WordsAndText
{
	public enum TipsID
	{
		PredatorTitle = 3,
		Predator,
		OptionTitle = 17,
		Option,
		ComboPredatorTitle = 19,
		ComboPredator
	}
}
