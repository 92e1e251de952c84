using System;

namespace Geo.Common;

/// <summary>
/// For generating collider of enemy attack.
/// </summary>
public class EnemyRangeData
{
    /// <summary>
    /// highest altitude of enemy attack range.
    /// </summary>
    public float Height { get; set; }

    /// <summary>
    /// lowest altitude of enemy attack range.
    /// </summary>
    public float MinHeight { get; set; }

    /// <summary>
    /// attack radius of enemy.
    /// </summary>
    public float Radius { get; set; }

    /// <summary>
    /// attack direction of enemy.
    /// </summary>
    public float Direction { get; set; }

    /// <summary>
    /// attack angle.
    /// </summary>
    public float Angle { get; set; }

    public bool Infinity { get; set; }

    /// <summary>
    /// All values stay zero and Infinity false until set.
    /// </summary>
    public EnemyRangeData() { }

    [Obsolete("高さの設定に下限が設けられたため、そちらへ移行します")]
    public EnemyRangeData(float _height, float _radius, float _direction, float _angle)
    {
        Height = _height;
        Radius = _radius;
        Direction = _direction;
        Angle = _angle;
        // Single-height callers get a range symmetric about zero, e.g. height 2 spans -2 to 2.
        MinHeight = -_height;
    }

    /// <summary>
    /// Heights are stored as given; nothing checks that min is below max.
    /// </summary>
    public EnemyRangeData(float _max_height, float _min_height, float _radius, float _direction, float _angle)
    {
        Height = _max_height;
        MinHeight = _min_height;
        Radius = _radius;
        Direction = _direction;
        Angle = _angle;
    }
}
