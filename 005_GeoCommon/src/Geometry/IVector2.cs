using System;

namespace Geo.Common.Geometry
{
    /// <summary>
    /// 平面ベクトルのインターフェース
    /// </summary>
    public interface IVector2
    {
        /// <summary>
        /// 平面ベクトルのX要素
        /// </summary>
        Single X { get; }
        /// <summary>
        /// 平面ベクトルのY要素
        /// </summary>
        Single Y { get; }

        /// <summary>
        /// 平面長の2乗
        /// </summary>
        Single SqrMagnitude { get; }

        /// <summary>
        /// 平面長
        /// </summary>
        Single Magnitude { get; }

    }
}
