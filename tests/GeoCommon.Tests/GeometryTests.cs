/*
 * Tests CommonIntersect's segment-against-box check, using small vector, segment, box and triangle
 * types built on the library's generic geometry interfaces. Segments along the x axis and one
 * above the box check both the hit flag and the entry point.
 */
using System;
using Geo.Common;
using Geo.Common.Geometry;
using Xunit;

public class GeometryTests
{
    /// <summary>
    /// Vec implements the arithmetic the generic code calls. Each operation returns a new Vec, and
    /// its XML members throw NotSupportedException.
    /// </summary>
    public class Vec : IVector3, IVector3Calcratable<Vec>
    {
        public float X { get; set; }
        public float Y { get; set; }
        public float Z { get; set; }
        public Vec() { }
        public Vec(float x, float y, float z) { X = x; Y = y; Z = z; }
        public float SqrMagnitude { get { return X * X + Y * Y + Z * Z; } }
        public float Magnitude { get { return MathF.Sqrt(SqrMagnitude); } }
        public float[] GetFloats() { return new[] { X, Y, Z }; }
        public float[] ToFloats() { return GetFloats(); }
        public Vec Add(Vec v) { return new Vec(X + v.X, Y + v.Y, Z + v.Z); }
        public Vec Sub(Vec v) { return new Vec(X - v.X, Y - v.Y, Z - v.Z); }
        public Vec Multiply(float f) { return new Vec(X * f, Y * f, Z * f); }
        public Vec Division(float f) { return new Vec(X / f, Y / f, Z / f); }
        public float Dot(Vec v) { return X * v.X + Y * v.Y + Z * v.Z; }
        public Vec Cross(Vec v) { return new Vec(Y * v.Z - Z * v.Y, Z * v.X - X * v.Z, X * v.Y - Y * v.X); }
        public System.Xml.Schema.XmlSchema GetSchema() { return null; }
        public void ReadXml(System.Xml.XmlReader r) { throw new NotSupportedException(); }
        public void WriteXml(System.Xml.XmlWriter w) { throw new NotSupportedException(); }
    }

    public class Seg : ISegment<Vec>
    {
        public Vec Start { get; set; }
        public Vec End { get; set; }
        /// <summary>
        /// Dividing by Length gives a zero-length segment a NaN direction.
        /// </summary>
        public Vec Direction { get { return End.Sub(Start).Division(Length()); } }
        public float SqrLength() { return End.Sub(Start).SqrMagnitude; }
        public float Length() { return End.Sub(Start).Magnitude; }
    }

    public class Box : IAABBox3D<Vec>
    {
        public Vec Position { get; set; }
        public Vec Scale { get; set; }
        public float SurfaceArea() { return 2 * (Scale.X * Scale.Y + Scale.Y * Scale.Z + Scale.Z * Scale.X); }
    }

    /// <summary>
    /// Tri only fills the type parameter the check needs: Normal and BBox are null, and both IsHit
    /// overloads throw.
    /// </summary>
    public class Tri : ITriangle<Vec, Box, Seg>
    {
        public Vec[] Position { get; set; }
        public Vec Normal { get { return null; } }
        public Box BBox { get { return null; } }
        public bool IsHit(Seg s) { throw new NotSupportedException(); }
        public bool IsHit(Seg s, out Vec p) { throw new NotSupportedException(); }
        public void WrapBBox() { }
    }

    /// <summary>
    /// A segment along x from x1 to x2 at y 0.5 and z 0, inside the box's height.
    /// </summary>
    static Seg Line(float x1, float x2) { return new Seg { Start = new Vec(x1, 0.5f, 0), End = new Vec(x2, 0.5f, 0) }; }

    [Fact]
    public void SegmentMeetsABoxWhereItEntersIt()
    {
        // With Position as the center and Scale as the full size, the box spans -1 to 1 on each
        // axis. Line(-5, 5) enters it at x = -1, Line(-5, -2) stops short of it, and a line at y 3
        // passes above it.
        var box = new Box { Position = new Vec(0, 0, 0), Scale = new Vec(2, 2, 2) };
        Vec point;
        Assert.True(CommonIntersect<Vec, Seg, Box, Tri>.Check(box, Line(-5, 5), out point));
        Assert.Equal(-1f, point.X, 4);
        Assert.Equal(0.5f, point.Y, 4);
        Assert.False(CommonIntersect<Vec, Seg, Box, Tri>.Check(box, Line(-5, -2), out point));
        Assert.False(CommonIntersect<Vec, Seg, Box, Tri>.Check(box, new Seg { Start = new Vec(-5, 3, 0), End = new Vec(5, 3, 0) }, out point));
    }
}
