/*
 * Tests a segment against an axis-aligned box by the slab method. For each axis it narrows the
 * interval of the ray parameter t that lies inside the box, then reports the entry point Start +
 * Direction * t_near.
 */
using System;

namespace Geo.Common.Geometry
{
	public partial class CommonIntersect<TVec3, TSeg, TAabb, TTri> 
		where TVec3 : IVector3, IVector3Calcratable<TVec3>, new()
		where TSeg  : ISegment<TVec3>, new()
		where TAabb : IAABBox3D<TVec3>, new()
		where TTri  : ITriangle<TVec3,TAabb,TSeg>, new()
	{
		public static bool Check(TTri triangle, TSeg segment) {
			TVec3 collidedPoint;
			return Check(triangle, segment, out collidedPoint);
		}
		
		public static bool Check(TAabb aabbox, TSeg segment, out TVec3 collidedPoint) {
			collidedPoint = new TVec3();
			
			var ray_direction = segment.Direction.GetFloats();
			var ray_origin    = segment.Start.ToFloats();
			var box_center    = aabbox.Position.ToFloats();
			var box_length    = aabbox.Scale.ToFloats();

			float t_near = float.NegativeInfinity;
			float t_far  = float.PositiveInfinity;
			float t1, t2;

			for (int i = 0; i < 3; i++) {
				float min_pos = box_center[i] - (box_length[i] * 0.5f);
				float max_pos = box_center[i] + (box_length[i] * 0.5f);
				// A zero direction component means the ray runs parallel to this slab, so it can
				// hit only if the origin already lies between the slab's faces.
				if (Math.Abs(ray_direction[i]) == 0.0f) {
					if (ray_origin[i] < min_pos || ray_origin[i] > max_pos) {
						return false;
					}
					t1 = float.NegativeInfinity;
					t2 = float.PositiveInfinity;
					
				} else {
					// Example: faces at x -1 and 1, origin x -3 and direction x 1 give t1 = 2 and
					// t2 = 4.
					t1 = (min_pos - ray_origin[i]) / ray_direction[i];
					t2 = (max_pos - ray_origin[i]) / ray_direction[i];
					
					if (t1 > t2) {
						var swap = t1;
						t1 = t2;
						t2 = swap;
					}
				}

				t_near = Math.Max(t1, t_near);
				t_far  = Math.Min(t2, t_far);
				
				if (t_near > t_far) {
					return false;
				}
			}
			
			// Rejects a box that is entered beyond segment.Length() or left before t = 0.
			if (t_near > segment.Length()) {
				return false;
			}
			
			if (t_far < 0.0f) {
				return false;
			}
			
			collidedPoint = segment.Start.Add(segment.Direction.Multiply(t_near));
			return true;
		}
	}
}
