/// <summary>
/// 数値計算の補助
/// </summary>
public static class MathUtility
{
	/// <summary>
	/// _value を _min 以上 _max 未満へ巡回させる( 例: Wrap( 3, 0, 3 ) は 0、Wrap( -1, 0, 3 ) は 2 )
	/// </summary>
	public static int Wrap( int _value, int _min, int _max )
	{
		int range = _max - _min;
		if( range <= 0 )
		{
			return _min;
		}
		int offset = ( _value - _min ) % range;
		if( offset < 0 )
		{
			offset += range;
		}
		return _min + offset;
	}
}
