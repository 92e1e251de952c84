using System;

namespace Geo.Common.Geometry {
	/// <summary>
	/// 線分クラスのインターフェース
	/// </summary>
	/// <typeparam name="TVec3"></typeparam>
	public interface ISegment<TVec3> where TVec3 : IVector3, new() {
		/// <summary>
		/// 立体上の線分始点位置
		/// </summary>
		TVec3 Start { get; }
		/// <summary>
		/// 方向
		/// </summary>
		TVec3 Direction { get; }
		/// <summary>
		/// 立体上の線分終点位置
		/// </summary>
		TVec3 End { get; }

		/// <summary>
		/// 立体上の線分長の二乗
		/// </summary>
		/// <returns>線分長</returns>
		Single SqrLength();

		/// <summary>
		/// 立体上の線分長
		/// </summary>
		/// <returns>線分長</returns>
		Single Length();
	}
}
