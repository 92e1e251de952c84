namespace Geo.Common.Player
{
	/// <summary>
	/// Block is zero, so an unset value means block rather than release.
	/// </summary>
	public enum LinkAidBlockType : int
	{
		/// <summary>
		/// ブロック
		/// </summary>
		Block = 0,

		/// <summary>
		/// 解除
		/// </summary>
		Release,
		// The same values under the names the client uses.
		NoBlock = Release,
	}
}
