using System;

namespace Geo.Common.Geometry
{
    /// <summary>
    /// 線分クラスのインターフェース
    /// </summary>
    /// <typeparam name="TVec2"></typeparam>
    public interface ISegment2D<TVec2> where TVec2 : IVector2, new()
    {
        /// <summary>
        /// 平面上の線分始点位置
        /// </summary>
        TVec2 Start { get; }
        /// <summary>
        /// 方向
        /// </summary>
        TVec2 Direction { get; }
        /// <summary>
        /// 平面上の線分終点位置
        /// </summary>
        TVec2 End { get; }

        /// <summary>
        /// 平面上の線分長のさの二乗
        /// </summary>
        /// <returns>線分長</returns>
        Single SqrLength();

        /// <summary>
        /// 平面上の線分長
        /// </summary>
        /// <returns>線分長</returns>
        Single Length();
    }
}
