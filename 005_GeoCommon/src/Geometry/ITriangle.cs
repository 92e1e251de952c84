using System;

namespace Geo.Common.Geometry
{
    /// <summary>
    /// 三角形のインターフェース
    /// </summary>
    /// <typeparam name="TVec3">Vector3の派生クラス</typeparam>
    /// <typeparam name="TAabb">IAABBの派生クラス</typeparam>
    /// <typeparam name="TSeg">ISegmentの派生クラス</typeparam>
    public interface ITriangle<TVec3, TAabb, TSeg> where TVec3 : IVector3, new() where TAabb : IAABBox3D<TVec3>, new() where TSeg : ISegment<TVec3>, new()
    {

        /// <summary>
        /// 線分とあたり判定を行います
        /// </summary>
        /// <param name="segment">確認線分</param>
        /// <returns>あたったらTRUE</returns>
        Boolean IsHit(TSeg segment);

        /// <summary>
        /// 線分とあたり判定を行います
        /// </summary>
        /// <param name="segment">確認線分</param>
        /// <param name="collidedPoint">衝突点</param>
        /// <returns></returns>
        Boolean IsHit(TSeg segment, out TVec3 collidedPoint);

        /// <summary>
        /// この三角形を包括する立方体を生成します
        /// </summary>
        TAabb BBox { get; }

        /// <summary>
        /// 立体上の三角形の頂点位置座標
        /// </summary>
        TVec3[] Position { get; }

        /// <summary>
        /// 法線ベクトル
        /// </summary>
        TVec3 Normal { get; }

        /// <summary>
        /// Builds BBox from Position; call it after the vertices change, before using BBox.
        /// </summary>
        void WrapBBox();
    }
}
