/*
 * Finds what kind of ground lies under a point. A 1000-unit downward ray is cast on one layer, and
 * the ground type is read from the hit collider's GroundEffectCollision. Both a missed ray and a
 * collider without the component give INVALID.
 */
using System;
using UnityEngine;

public static class GroundEffectUtility
{
    /// <summary>
    /// 使用するレイヤー
    /// </summary>
    private const Layer.Type layer_type = Layer.Type.Ground_FootSe;

    /// <summary>
    /// 地面の色種別
    /// </summary>
    public enum GROUND_TYPE
    {
        /// <summary>
        /// Returned for a missed ray or an unmarked collider; master lookups receive it as an
        /// ordinary key.
        /// </summary>
        INVALID = 0,
        DEFAULT = 1,
        SAND = 2,
        STONE = 3,
        GRASS = 4,
        WATER = 5,
        SNOW = 6,
        IRON = 7,
        BOARD = 8,
        CARPET = 9,
        BONE = 10,
        CAVE = 11,
    }

    /// <summary>
    /// コライダーの地面の色種別を取得する
    /// </summary>
    public static GROUND_TYPE GetGroundType(Collider _collider)
    {
        if (null == _collider)
        {
            return GROUND_TYPE.INVALID;
        }

        var ground = _collider.gameObject.GetComponent<GroundEffectCollision>();
        if (null == ground)
        {
            return GROUND_TYPE.INVALID;
        }

        return ground.GroundType;
    }

    /// <summary>
    /// 与えられた座標にレイで接触を試す
    /// </summary>
    public static RaycastHit Raycast(Vector3 _position)
    {
        RaycastHit hit;
        var ray = new Ray(_position, Vector3.down);
        // The return value is ignored. On a miss, hit stays default, so its collider is null.
        Physics.Raycast(ray, out hit, 1000.0f, Layer.MaskFromType(layer_type));
        return hit;
    }
}
