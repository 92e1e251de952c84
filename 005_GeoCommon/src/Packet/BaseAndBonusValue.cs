/*
 * Holds a base and bonus pair inside a CurrentAndMaxValue, reading base from Current and bonus
 * from Max.
 */
namespace Geo.Common.Packet
{
	public struct BaseAndBonusValue : IBaseAndBonusValue
	{
		readonly CurrentAndMaxValue value;
		public int Base { get {	return value.Current; } }
		public int Bonus { get { return value.Max; } }
		
		internal BaseAndBonusValue(int _base, int _bonus)
		{
			value = new CurrentAndMaxValue(_base, _bonus);
		}
	}
}
