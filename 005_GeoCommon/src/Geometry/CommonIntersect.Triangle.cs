using System;

namespace Geo.Common.Geometry
{
	public partial class CommonIntersect<TVec3, TSeg, TAabb, TTri>
	{
		/// <summary>
		/// Whether the segment from Start to End passes through the triangle (edges included);
		/// collidedPoint is where it does, or the zero vector.
		/// </summary>
		public static bool Check(TTri triangle, TSeg segment, out TVec3 collidedPoint) {
			collidedPoint = new TVec3();

			var p0 = triangle.Position[0];
			var edge1 = triangle.Position[1].Sub(p0);
			var edge2 = triangle.Position[2].Sub(p0);
			var ray = segment.End.Sub(segment.Start);

			// Moller-Trumbore: a zero determinant means the segment runs parallel to the plane.
			var p = ray.Cross(edge2);
			float det = edge1.Dot(p);
			if (Math.Abs(det) < 1e-8f) {
				return false;
			}
			float inv_det = 1.0f / det;

			var s = segment.Start.Sub(p0);
			float u = s.Dot(p) * inv_det;
			if (u < 0.0f || u > 1.0f) {
				return false;
			}

			var q = s.Cross(edge1);
			float v = ray.Dot(q) * inv_det;
			if (v < 0.0f || u + v > 1.0f) {
				return false;
			}

			// t runs from 0 at Start to 1 at End.
			float t = edge2.Dot(q) * inv_det;
			if (t < 0.0f || t > 1.0f) {
				return false;
			}

			collidedPoint = segment.Start.Add(ray.Multiply(t));
			return true;
		}
	}
}
