using System;

namespace Geo.Common.Geometry
{
    /// <summary>
    /// 三角形のインターフェース
    /// </summary>
    /// <typeparam name="TVec2">Vector2の派生クラス</typeparam>
    /// <typeparam name="TAabb">IAABB2Dの派生クラス</typeparam>
    public interface ITriangle2D<TVec2, TAabb> where TVec2 : IVector2, new() where TAabb : IAABBox2D<TVec2>, new()
    {
        /// <summary>
        /// 指定座標に点が包括しているかを判定します
        /// </summary>
        /// <param name="point">点</param>
        /// <returns>Trueで点が三角形を重なっています</returns>
        Boolean IsHit(TVec2 point);

        /// <summary>
        /// 入出判定を減らすためにAABOXで判定の切り口を作る 
        /// </summary>
        /// <returns>AABoxの変形バージョンを返します</returns>
        TAabb BBox { get; }

        /// <summary>
        /// 平面上の三角形の位置座標の集合
        /// </summary>
        TVec2[] Position { get; }

        /// <summary>
        /// BBoxを作ります
        /// </summary>
        void WrapBBox();
    }
}
