/*
 * Holds a current and max pair, built from two ints or from an int array indexed in Type order.
 */
namespace Geo.Common.Packet
{
	public struct CurrentAndMaxValue : ICurrentAndMaxValue
	{
		internal enum Type : int
		{
			Current,
			Max,
		}
		
		/// <summary>
		/// Two, one per Type member, so CreatePairArray returns arrays of that length.
		/// </summary>
		internal static readonly int TypeLength = System.Enum.GetNames(typeof(Type)).Length;
		
		internal static int[] CreatePairArray()
		{
			return new int[CurrentAndMaxValue.TypeLength];
		}
		
		int current;
		public int Current { get { return current; } private set { current = value; } }
		
		int max;
		public int Max { get { return max; } private set { max = value; } }
		
		internal CurrentAndMaxValue(int[] _pair)
		{
			this = default(CurrentAndMaxValue);
			
			// A null array leaves both values at zero; otherwise the array needs at least two
			// slots.
			if(null == _pair) return;
			
			Current = _pair[0];
			Max = _pair[1];
		}
		
		internal CurrentAndMaxValue(int _current, int _max)
		{
			this = default(CurrentAndMaxValue);
			
			Current = _current;
			Max = _max;
		}
	}
}
