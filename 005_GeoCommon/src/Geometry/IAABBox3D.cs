using System;

namespace Geo.Common.Geometry
{
    /// <summary>
    /// マンハッタン距離判定を行うための矩形オブジェクトのインターフェース
    /// </summary>
    /// <typeparam name="TVec3"></typeparam>
    public interface IAABBox3D<TVec3> where TVec3 : IVector3, new()
    {
        /// <summary>
        /// 立体上の座標
        /// </summary>
        TVec3 Position { get; }
        /// <summary>
        /// 立体上の大きさ
        /// </summary>
        TVec3 Scale { get; }

        /// <summary>
        /// 箱の表面積
        /// </summary>
        /// <returns>3DAABBの箱型の表面積</returns>
        Single SurfaceArea();
    }
}
