using System;

namespace Geo.Common.Geometry
{
    /// <summary>
    /// マンハッタン距離判定を行うための矩形オブジェクトのインターフェース
    /// </summary>
    /// <typeparam name="TVec2"></typeparam>
    public interface IAABBox2D<TVec2> where TVec2 : IVector2, new()
    {
        /// <summary>
        /// 平面上の座標
        /// </summary>
        TVec2 Position { get; }

        /// <summary>
        /// 平面上の大きさ
        /// </summary>
        TVec2 Scale { get; }

        /// <summary>
        /// 面積を出します
        /// </summary>
        /// <returns>面積</returns>
        Single Area();

        /// <summary>
        /// 点が平面IAABBox2Dと重なっているか判定します
        /// </summary>
        /// <param name="point">座標</param>
        /// <returns>trueだと重なっています</returns>
        Boolean IsHit(TVec2 point);
    }
}
