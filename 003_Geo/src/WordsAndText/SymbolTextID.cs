/*
 * Numbers fifteen symbols 1 to 15 in order, with no member at 0.
 */
namespace WordsAndText
{
	public enum SymbolTextID
	{
		Colon = 1,
		Slash,
		Multiply,
		SquareBracket,
		Percent,
		Parenthesis,
		Minus,
		DotLine,
		Plus,
		CornerBrakets,
		HyphenBrakets,
		Up,
		Down,
		BeginningParenthesis,
		ClosedParenthesis
	}
}
