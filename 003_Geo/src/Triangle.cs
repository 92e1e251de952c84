/*
 * A triangle of three Vector3Bridge vertices with a cached bounding box and segment hit tests.
 * Normal comes from the vertex order. WrapBBox must be run after the vertices change to refresh
 * the box. A segment test first finds where the segment crosses the triangle's plane, then checks
 * that point against all three edges using the same normal, so the vertex winding sets which side
 * counts as inside.
 */
using Geo.Common.Geometry;
using UnityEngine;

/// <summary>
/// RTCD / Realtime Collision Detection の内容を基礎とした三角形クラス
/// 衝突した地点の取得をサポートする。
/// </summary>
public class Triangle : ITriangle<Vector3Bridge, AABBox3D, Segment>
{
    /// <summary>
    /// This is a struct field, so BBox hands out a copy; changing that copy does not update the
    /// triangle.
    /// </summary>
    AABBox3D bbox;

    public Triangle()
    {
        this.Position = new Vector3Bridge[3];
        this.bbox     = new AABBox3D();
    }

    /// <summary>
    /// 三角形をラップするbbox
    /// </summary>
    public AABBox3D BBox
    {
        get { return this.bbox; }
    }

    /// <summary>
    /// 頂点の配列
    /// </summary>
    public Vector3Bridge[] Position { get; set; }

    /// <summary>
    /// 法線ベクトル
    /// </summary>
    public Vector3Bridge Normal
    {
        get
        {
            float ax = this.Position[1].X - this.Position[0].X;
            float ay = this.Position[1].Y - this.Position[0].Y;
            float az = this.Position[1].Z - this.Position[0].Z;

            float bx = this.Position[2].X - this.Position[1].X;
            float by = this.Position[2].Y - this.Position[1].Y;
            float bz = this.Position[2].Z - this.Position[1].Z;

            // Cross product (P1 - P0) × (P2 - P1), left unnormalized. Its length scales the plane
            // distances in Check but does not change their signs.
            return new Vector3Bridge(ay * bz - az * by, az * bx - ax * bz, ax * by - ay * bx);
        }
    }

    public void WrapBBox()
    {
        Vector3Bridge ltb = new Vector3Bridge(this.Position[0].X, this.Position[0].Y, this.Position[0].Z);
        Vector3Bridge rbf = new Vector3Bridge(this.Position[0].X, this.Position[0].Y, this.Position[0].Z);

        for (int i = 1; i < 3; ++i)
        {
            ltb.X = Mathf.Min(ltb.X, this.Position[i].X);
            ltb.Y = Mathf.Min(ltb.Y, this.Position[i].Y);
            ltb.Z = Mathf.Min(ltb.Z, this.Position[i].Z);

            rbf.X = Mathf.Max(rbf.X, this.Position[i].X);
            rbf.Y = Mathf.Max(rbf.Y, this.Position[i].Y);
            rbf.Z = Mathf.Max(rbf.Z, this.Position[i].Z);
        }

        // Position is the midpoint of the min and max corners and Scale is their difference,
        // matching AABBox3D's center-and-size layout.
        this.bbox.Position = new Vector3Bridge((ltb.X + rbf.X) * 0.5f, (ltb.Y + rbf.Y) * 0.5f, (ltb.Z + rbf.Z) * 0.5f);
        this.bbox.Scale    = new Vector3Bridge(rbf.X - ltb.X, rbf.Y - ltb.Y, rbf.Z - ltb.Z);
    }

    public bool IsHit(Segment segment)
    {
        return Check(this, segment);
    }

    public bool IsHit(Segment segment, out Vector3Bridge collidedPoint)
    {
        return Check(this, segment, out collidedPoint);
    }

    internal static bool Check(Triangle triangle, Segment segment)
    {
        Vector3Bridge point;

        return Check(triangle, segment, out point);
    }

    internal static bool Check(Triangle triangle, Segment segment, out Vector3Bridge collidedPoint)
    {
        collidedPoint = null;

        Vector3Bridge normal = triangle.Normal;

        // A zero dot means the segment runs parallel to the plane. When Direction is End minus
        // Start, this test also ensures ds and de differ, so t + t2 below cannot be zero.
        if (Vector3Bridge.Dot(segment.Direction, normal) == 0.0f)
        {
            return false;
        }

        Vector3Bridge s  = segment.Start;
        Vector3Bridge e  = segment.End;
        float         l  = triangle.Position[0].X * normal.X + triangle.Position[0].Y * normal.Y + triangle.Position[0].Z * normal.Z;
        float         ds = s.X * normal.X + s.Y * normal.Y + s.Z * normal.Z - l;
        float         de = e.X * normal.X + e.Y * normal.Y + e.Z * normal.Z - l;

        // ds and de are signed plane distances scaled by the normal's length. Matching signs put
        // both ends on one side of the plane. An end lying on the plane gives 0, and the test
        // continues.
        if (ds * de > 0.0f)
        {// ラインが三角形の裏側にあれば交差しない
            return false;
        }

        // 交差する地点を見つける
        float t  = Mathf.Abs(ds);
        float t2 = Mathf.Abs(de);
        // Fraction of the way from Start to the plane: with ds = 2 and de = -6, t3 = 2 / 8 = 0.25.
        float t3 = t / (t + t2);

        // 交差している攻撃ラインが存在する場合、交差している中間地点を見つけ出す。
        collidedPoint = new Vector3Bridge(segment.Start.X + segment.Direction.X * t3, segment.Start.Y + segment.Direction.Y * t3, segment.Start.Z + segment.Direction.Z * t3);

        // 中間地点が三角形の内部に存在する場合、当たっていると判定する
        if (!Check(triangle, collidedPoint))
        {
            // collidedPoint keeps the plane point even when this returns false.
            return false;
        }

        return true;
    }

    internal static bool Check(Triangle triangle, Vector3Bridge point)
    {
        Vector3Bridge normal = triangle.Normal;
        Vector3Bridge vec;

        vec = Vector3Bridge.Cross(triangle.Position[1] - triangle.Position[0], point - triangle.Position[1]);

        // A negative dot puts the point outside this edge relative to the normal. Points on an
        // edge give 0 and count as inside.
        if (Vector3Bridge.Dot(vec, normal) < 0.0f)
        {
            return false;
        }

        vec = Vector3Bridge.Cross(triangle.Position[2] - triangle.Position[1], point - triangle.Position[2]);

        if (Vector3Bridge.Dot(vec, normal) < 0.0f)
        {
            return false;
        }

        vec = Vector3Bridge.Cross(triangle.Position[0] - triangle.Position[2], point - triangle.Position[0]);

        if (Vector3Bridge.Dot(vec, normal) < 0.0f)
        {
            return false;
        }

        return true;
    }
}
