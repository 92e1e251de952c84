/*
 * Represents an axis-aligned box in 3D by its center (Position) and full edge lengths (Scale),
 * using Vector3Bridge and UnityEngine math. Corners are derived as center minus half the scale,
 * and that corner plus the scale. Surface area and the union of two boxes are computed from these
 * corners. The instance Merge overwrites this box, while the static Merge builds a new box and
 * leaves both inputs unchanged.
 */
using Geo.Common.Geometry;
using UnityEngine;

/// <summary>
/// 3D用のAABBクラス
/// </summary>
public struct AABBox3D : IAABBox3D<Vector3Bridge>
{
    public AABBox3D(Vector3Bridge position, Vector3Bridge scale)
    {
        Position = position;
        Scale    = scale;
    }
    public AABBox3D(float positionX, float positionY, float positionZ, float scaleX, float scaleY, float scaleZ)
    {
        Position = new Vector3Bridge(new Vector3(positionX, positionY, positionZ));
        Scale    = new Vector3Bridge(new Vector3(scaleX, scaleY, scaleZ));
    }

    public Vector3Bridge Position { get; set; }
    public Vector3Bridge Scale    { get; set; }

    /// <summary>
    /// クローンを作る
    /// </summary>
    public AABBox3D Clone()
    {
        return new AABBox3D(Position, Scale);
    }

    /// <summary>
    /// 表面積を計算する
    /// </summary>
    public float SurfaceArea()
    {
        // Adds the three pairs of faces, 2(xz + yz + xy), with a shared factor pulled out. For
        // Scale (1, 2, 3) this gives 2 * ((1 + 2) * 3 + 1 * 2) = 22.
        return 2.0f * ((Scale.X + Scale.Y) * Scale.Z + Scale.X * Scale.Y);
    }

    /// <summary>
    /// 指定したbboxを合成する
    /// </summary>
    /// <param name="bbox">合成するbbox</param>
    public AABBox3D Merge(AABBox3D bbox)
    {
        // Because the type is a struct, the assignments below change only the variable the method
        // is called on. The returned value is a copy of the grown box.
        Vector3Bridge bboxLB = this.Position - this.Scale * 0.5f;
        Vector3Bridge queryLB = bbox.Position - bbox.Scale * 0.5f;
        Vector3Bridge bboxRT = bboxLB + this.Scale;
        Vector3Bridge queryRT = queryLB + bbox.Scale;

        float minX = Mathf.Min(bboxLB.X, queryLB.X);
        float minY = Mathf.Min(bboxLB.Y, queryLB.Y);
        float minZ = Mathf.Min(bboxLB.Z, queryLB.Z);
        float maxX = Mathf.Max(bboxRT.X, queryRT.X);
        float maxY = Mathf.Max(bboxRT.Y, queryRT.Y);
        float maxZ = Mathf.Max(bboxRT.Z, queryRT.Z);

        // The union extent on each axis comes from the outer corners. A box at center 0 with size
        // 2, merged with one at center 3 with size 2, spans -1 to 4, giving Scale 5 and Position
        // 1.5 on that axis.
        this.Scale = new Vector3Bridge
        {
            X = maxX - minX,
            Y = maxY - minY,
            Z = maxZ - minZ,
        };
        this.Position = new Vector3Bridge
        {
            X = (maxX + minX) * 0.5f,
            Y = (maxY + minY) * 0.5f,
            Z = (maxZ + minZ) * 0.5f
        };

        return this;
    }

    /// <summary>
    /// 指定したbboxを合成する
    /// </summary>
    /// <param name="bbox1">合成するbbox</param>
    /// <param name="bbox2">合成するbbox</param>
    public static AABBox3D Merge(AABBox3D bbox1, AABBox3D bbox2)
    {
        AABBox3D result = new AABBox3D();

        Vector3Bridge bboxLB = bbox1.Position - bbox1.Scale * 0.5f;
        Vector3Bridge queryLB = bbox2.Position - bbox2.Scale * 0.5f;
        Vector3Bridge bboxRT = bboxLB + bbox1.Scale;
        Vector3Bridge queryRT = queryLB + bbox2.Scale;

        float minX = Mathf.Min(bboxLB.X, queryLB.X);
        float minY = Mathf.Min(bboxLB.Y, queryLB.Y);
        float minZ = Mathf.Min(bboxLB.Z, queryLB.Z);
        float maxX = Mathf.Max(bboxRT.X, queryRT.X);
        float maxY = Mathf.Max(bboxRT.Y, queryRT.Y);
        float maxZ = Mathf.Max(bboxRT.Z, queryRT.Z);

        result.Scale = new Vector3Bridge
        {
            X = maxX - minX,
            Y = maxY - minY,
            Z = maxZ - minZ
        };
        result.Position = new Vector3Bridge
        {
            X = (maxX + minX) * 0.5f,
            Y = (maxY + minY) * 0.5f,
            Z = (maxZ + minZ) * 0.5f
        };

        return result;
    }
}
